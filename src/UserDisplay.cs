using TMPro;
using UnityEngine;

/// <summary>
/// The user details panel of the main page: name, level, XP, kills and deaths of the logged-in
/// player.
/// </summary>
public class UserDisplay : MonoBehaviour
{
    public TextMeshProUGUI usernameText;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI xpText;
    public TextMeshProUGUI killText;
    public TextMeshProUGUI deathText;

    public void Show()
    {
        UserManager userManager = Singleton<UserManager>.GetInstance();

        usernameText.text = userManager.username;
        levelText.text = userManager.Level.ToString();
        xpText.text = userManager.XP.ToString();
        killText.text = userManager.KillCount.ToString();
        deathText.text = userManager.DeathCount.ToString();

        gameObject.SetActive(true);
    }
}

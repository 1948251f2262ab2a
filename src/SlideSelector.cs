using TMPro;
using UnityEngine;

/// <summary>
/// The ammo display beside the weapon slide: rounds in the magazine and rounds in reserve of the weapon in hand.
/// </summary>
public class SlideSelector : Singleton<SlideSelector>
{
    public TextMeshProUGUI currentAmmoText;
    public TextMeshProUGUI reserveAmmoText;

    public int currentAmmo { get; private set; }

    public int reserveAmmo { get; private set; }

    public void UpdateCurrAmmo(int rounds)
    {
        currentAmmo = rounds;
        currentAmmoText.text = rounds.ToString();
    }

    public void UpdateAmmo(int rounds, int reserve)
    {
        UpdateCurrAmmo(rounds);
        reserveAmmo = reserve;
        reserveAmmoText.text = reserve.ToString();
    }
}

using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stat of the weapon page: a bar filled by the stat's percent and the percent as text.
/// </summary>
public class WeaponStatBar : MonoBehaviour
{
    public Image bar;
    public TextMeshProUGUI valueText;

    public void Set(float percent)
    {
        bar.fillAmount = percent / 100f;
        valueText.text = Mathf.RoundToInt(percent).ToString();
    }
}

using UnityEngine;

/// <summary>
/// The part side of the weapon page: one button per part type (ShowParts with the type's index)
/// opens the part popup for the shown weapon, and the popup's choices are tried on the preview
/// model until it closes, when the preview goes back to the selected parts.
/// </summary>
public class WeaponPartListComponent : MonoBehaviour
{
    public WeaponPartOptionComponent partOptionComponent;

    public Weapon currentWeapon { get; private set; }

    private WeaponObject previewWeapon;

    public void Initialize(WeaponSelectionPage weaponSelectionPage)
    {
        partOptionComponent.Initialize(this, weaponSelectionPage);
    }

    /// <summary>
    /// The weapon whose parts are offered, and its preview model (null if it has none).
    /// </summary>
    public void SetWeapon(Weapon weapon, WeaponObject preview)
    {
        currentWeapon = weapon;
        previewWeapon = preview;
    }

    /// <summary>
    /// The part-type button (UI): index is a WeaponPartType value.
    /// </summary>
    public void ShowParts(int partType)
    {
        partOptionComponent.Show(currentWeapon.GetPartComponent((WeaponPartType)partType));
    }

    /// <summary>
    /// Hides the part popup, leaving the preview as it is (the page rebuilds or hides it).
    /// </summary>
    public void HideParts()
    {
        partOptionComponent.panelGameObject.SetActive(false);
    }

    /// <summary>
    /// Tries a part on the preview model.
    /// </summary>
    public void AddWeaponPart(WeaponPartType partType, string partName)
    {
        if (previewWeapon != null)
        {
            previewWeapon.AddPart(partType, partName, currentWeapon.weaponID);
        }
    }

    /// <summary>
    /// The popup closed: the preview shows the selected parts again.
    /// </summary>
    public void UnSelect()
    {
        if (previewWeapon != null)
        {
            previewWeapon.LocalPartsInit(currentWeapon.weaponID);
        }
    }
}

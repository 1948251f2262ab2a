/*
 * Open maps its index to a slot, rebuilds one weapon button per weapon of that slot and shows the
 * slot's selected weapon. ShowWeapon is the one path every button and Open goes through: it
 * replaces the preview model, passes the weapon and model to the part list, and refreshes the
 * texts, stats and buttons. The weapons list and weaponButtons are built together, so weapons[i]
 * always belongs to weaponButtons[i]. close hides the part popup and schedules disabling the
 * weapon holder, and Open cancels that pending call.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Main-menu page "Weapon Selection Page" for one weapon slot: Open(0) is the primary weapon,
/// Open(1) the secondary. It lists the slot's weapons, shows one (preview model with its selected
/// parts, name, level and stats with the selected parts' changes) and offers its parts; Select
/// makes the shown weapon the slot's weapon. Buttons are 0 Selected and 1 Select.
/// </summary>
public class WeaponSelectionPage : Page, IListComponent
{
    [Header("Weapons")]
    public GameObject weaponButtonPrefab;
    public Transform weaponButtonParent;
    public Transform weaponHolder;
    public Transform cameraTransformHolder;

    [Header("Weapon")]
    public TextMeshProUGUI weaponNameText;
    public TextMeshProUGUI weaponLevelText;
    [Space(5)]
    public List<GameObject> buttons;

    [Header("Stats")]
    public WeaponStatBar damageStat;
    public WeaponStatBar fireRateStat;
    public WeaponStatBar recoilStat;
    public WeaponStatBar rangeStat;
    public WeaponStatBar accuracyStat;
    public WeaponStatBar capacityStat;

    [Space(5)]
    public WeaponPartListComponent weaponPartList;

    /// <summary>
    /// True only when Open was given 0; every WeaponManager call passes it to pick the slot.
    /// </summary>
    private bool isPrimary;
    /// <summary>
    /// Same order as weaponButtons: button i, with key i, stands for weapons[i].
    /// </summary>
    private List<Weapon> weapons = new List<Weapon>();
    private List<IconButton> weaponButtons = new List<IconButton>();
    private Weapon currentWeapon;
    /// <summary>
    /// The model under weaponHolder for currentWeapon; null when that weapon has no prefab.
    /// </summary>
    private WeaponObject previewWeapon;

    public override void Initialize()
    {
        base.Initialize();
        weaponPartList.Initialize(this);
    }

    public override void Open(int index = 0)
    {
        base.Open(index);
        // Any index other than 0 opens the secondary slot.
        isPrimary = index == 0;

        // Without this, a disableObjects still pending from a recent close would hide the holder
        // right after a quick reopen.
        CancelInvoke("disableObjects");
        weaponHolder.gameObject.SetActive(true);
        Singleton<CharacterMenuViewer>.GetInstance().SetCameraPosition(cameraTransformHolder, true);
        Singleton<CharacterMenuViewer>.GetInstance().EnableScene(true);

        CreateWeaponButtons();
        ShowWeapon(Singleton<WeaponManager>.GetInstance().GetSelectedWeapon(isPrimary));
    }

    public override void close()
    {
        weaponPartList.HideParts();
        // Runs 0.05 s before the close wait ends, e.g. a closeWaitTime of 0.3 disables the holder
        // after 0.25 s.
        Invoke("disableObjects", closeWaitTime - 0.05f);
        base.close();
    }

    private void disableObjects()
    {
        weaponHolder.gameObject.SetActive(false);
    }

    private void CreateWeaponButtons()
    {
        // The previous open's buttons are destroyed first, because the slot may differ and the
        // list is rebuilt from scratch.
        for (int i = 0; i < weaponButtons.Count; i++)
        {
            Destroy(weaponButtons[i].gameObject);
        }
        weaponButtons.Clear();

        weapons = Singleton<WeaponManager>.GetInstance().GetWeapons(isPrimary);
        for (int i = 0; i < weapons.Count; i++)
        {
            GameObject go = Instantiate(weaponButtonPrefab);
            go.transform.SetParent(weaponButtonParent, false);
            IconButton button = go.GetComponent<IconButton>();
            // Click(int) receives the key i and uses it as an index into weapons.
            button.Initialize(new IconButtonData()
            {
                key = i,
                text = weapons[i].weaponID,
                icon = Singleton<WeaponViewManager>.GetInstance().GetWeaponIcon(weapons[i].weaponID),
                locked = !weapons[i].unlocked,
                selected = Singleton<WeaponManager>.GetInstance().isSelected(weapons[i].weaponID, isPrimary)
            }, this);
            weaponButtons.Add(button);
        }
    }

    /// <summary>
    /// Shows a weapon of the slot: preview model, texts, stats, buttons and its parts.
    /// </summary>
    public void ShowWeapon(Weapon weapon)
    {
        currentWeapon = weapon;
        // Only the button of the shown weapon is made active; this compares weapons by reference.
        for (int i = 0; i < weaponButtons.Count; i++)
        {
            weaponButtons[i].Active(weapons[i] == weapon);
        }

        // The old model is destroyed before the new one is created, so the holder never holds two.
        if (previewWeapon != null)
        {
            Destroy(previewWeapon.gameObject);
            previewWeapon = null;
        }
        GameObject prefab = Singleton<WeaponViewManager>.GetInstance().GetWeaponPrefab(weapon.weaponID);
        if (prefab != null)
        {
            previewWeapon = Instantiate(prefab).GetComponent<WeaponObject>();
            previewWeapon.transform.SetParent(weaponHolder, false);
            previewWeapon.transform.localPosition = Vector3.zero;
            previewWeapon.transform.localRotation = Quaternion.identity;
            // Dresses the fresh model with the weapon's selected parts.
            previewWeapon.LocalPartsInit(weapon.weaponID);
        }

        // Hides a popup still open for the previous weapon before the part list switches to the
        // new one.
        weaponPartList.HideParts();
        weaponPartList.SetWeapon(weapon, previewWeapon);

        weaponNameText.text = weapon.weaponID;
        weaponLevelText.text = weapon.Level.ToString();
        UpdateWeaponStat();
        UpdateButton();
    }

    /// <summary>
    /// The stats of the shown weapon with the changes of its selected parts, in percent.
    /// </summary>
    public void UpdateWeaponStat()
    {
        // The changes of all selected parts are summed per stat; two parts raising the same stat
        // add up.
        float damage = 0, fireRate = 0, recoil = 0, range = 0, accuracy = 0, capacity = 0;
        for (int i = 0; i < currentWeapon.weaponPartsComponents.Count; i++)
        {
            WeaponPartComponent component = currentWeapon.weaponPartsComponents[i];
            WeaponStat stat = Singleton<WeaponPartViewHolderManager>.GetInstance().GetWeaponStat(component.partType, component.selectedPart);
            // A part the holder does not list, or one with no stat, adds nothing.
            if (stat == null)
            {
                continue;
            }
            switch (stat.statsToUpdate)
            {
                case WeaponStatList.Damage:
                    // The cast truncates toward zero, so a value of 2.7 adds 2 and -2.7 adds -2.
                    damage += (int)stat.value;
                    break;
                case WeaponStatList.FireRate:
                    fireRate += stat.value;
                    break;
                case WeaponStatList.Recoil:
                    recoil += stat.value;
                    break;
                case WeaponStatList.Range:
                    range += stat.value;
                    break;
                case WeaponStatList.Accuracy:
                    accuracy += stat.value;
                    break;
                case WeaponStatList.Capacity:
                    capacity += (int)stat.value;
                    // None and Silencer match no case, so they change no bar.
                    break;
            }
        }

        GunData gunData = currentWeapon.gunData;
        // Each sum goes through the weapon's GunData, and its result is shown as a percent on the
        // bar.
        damageStat.Set(gunData.getDamageStats(damage));
        fireRateStat.Set(gunData.getFireRateStats(fireRate));
        recoilStat.Set(gunData.getRecoilStats(recoil));
        rangeStat.Set(gunData.getRangeStats(range));
        accuracyStat.Set(gunData.getAccuracyStats(accuracy));
        capacityStat.Set(gunData.getCapacityStats(capacity));
    }

    /// <summary>
    /// Selected for the slot's weapon; Select for another owned one (not for guests).
    /// </summary>
    private void UpdateButton()
    {
        // All buttons are hidden first, so at most one is showing afterwards.
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].SetActive(false);
        }

        // Selected wins over Select; a locked weapon, or any weapon seen on a guest account, gets
        // no button.
        if (Singleton<WeaponManager>.GetInstance().isSelected(currentWeapon.weaponID, isPrimary))
        {
            buttons[0].SetActive(true);
        }
        else if (currentWeapon.unlocked && !UserManager.isGuestAccount)
        {
            buttons[1].SetActive(true);
        }
    }

    /// <summary>
    /// The Select button (UI): the shown weapon becomes the slot's weapon.
    /// </summary>
    public void Select()
    {
        // When WeaponManager refuses the selection, the list marks and buttons stay as they were.
        if (!Singleton<WeaponManager>.GetInstance().SelectWeapon(currentWeapon.weaponID, isPrimary))
        {
            return;
        }

        for (int i = 0; i < weaponButtons.Count; i++)
        {
            // Moves the selected mark on the list to the newly chosen weapon.
            weaponButtons[i].Select(weapons[i] == currentWeapon);
        }
        UpdateButton();
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.SelectWeapon);
    }

    #region IListComponent
    /// <summary>
    /// A weapon button: key is the weapon's index in the slot's list.
    /// </summary>
    public void Click(int value)
    {
        ShowWeapon(weapons[value]);
    }

    public void Click(string value)
    {
        // An ID that matches no weapon of the slot does nothing.
        Weapon weapon = weapons.Find(w => w.weaponID == value);
        if (weapon != null)
        {
            ShowWeapon(weapon);
        }
    }

    void IListComponent.Open()
    {
        // Reopens the slot that was last opened.
        Open(isPrimary ? 0 : 1);
    }

    void IListComponent.Close()
    {
        close();
    }
    #endregion
}

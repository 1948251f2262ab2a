using System;
using System.Collections.Generic;

/// <summary>
/// One part type of one weapon: the names it offers (from WeaponPartList), the ones the account has
/// unlocked and the selected one. "None" is always unlocked and is the selection by default.
/// </summary>
[Serializable]
public class WeaponPartComponent
{
    public WeaponPartType partType;
    public string selectedPart = WeaponPartList.None;
    public List<string> unlockedParts = new List<string>();

    public WeaponPartComponent(WeaponPartType _partType)
    {
        partType = _partType;
    }

    public bool hasPart(string partName)
    {
        return Array.IndexOf(WeaponPartList.GetList(partType), partName) >= 0;
    }

    public bool isUnlocked(string partName)
    {
        return partName == WeaponPartList.None || unlockedParts.Contains(partName);
    }

    public void Unlock(string partName)
    {
        if (!isUnlocked(partName))
        {
            unlockedParts.Add(partName);
        }
    }

    /// <summary>
    /// A new list of new options: the part popup clears and edits the list it is given.
    /// </summary>
    public List<PartOption> ToPartOption()
    {
        List<PartOption> options = new List<PartOption>();
        string[] names = WeaponPartList.GetList(partType);
        for (int i = 0; i < names.Length; i++)
        {
            options.Add(new PartOption(partType, names[i], isUnlocked(names[i]), names[i] == selectedPart));
        }
        return options;
    }

    /// <summary>
    /// The selected option; the "None" option when no part is selected.
    /// </summary>
    public PartOption GetSelectedPart()
    {
        return new PartOption(partType, selectedPart, true, true);
    }

    public WeaponPartComponentSaveData ToSaveData()
    {
        return new WeaponPartComponentSaveData()
        {
            partType = partType,
            selectedPart = selectedPart,
            unlockedParts = new List<string>(unlockedParts)
        };
    }

    /// <summary>
    /// Takes the saved unlocks and selection; names this type no longer offers are dropped.
    /// </summary>
    public void LoadSaveData(WeaponPartComponentSaveData saveData)
    {
        unlockedParts.Clear();
        for (int i = 0; i < saveData.unlockedParts.Count; i++)
        {
            if (hasPart(saveData.unlockedParts[i]))
            {
                Unlock(saveData.unlockedParts[i]);
            }
        }
        selectedPart = hasPart(saveData.selectedPart) && isUnlocked(saveData.selectedPart) ? saveData.selectedPart : WeaponPartList.None;
    }
}

/// <summary>
/// The saved form of a WeaponPartComponent (inside the user data "UserWeaponPartData").
/// </summary>
[Serializable]
public class WeaponPartComponentSaveData
{
    public WeaponPartType partType;
    public string selectedPart = WeaponPartList.None;
    public List<string> unlockedParts = new List<string>();
}

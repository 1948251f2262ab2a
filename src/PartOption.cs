/// <summary>
/// One choice of a weapon's part type, as the part popup shows it: its name ("None" for no part),
/// whether the account owns it and whether it is the weapon's selected part.
/// </summary>
public class PartOption
{
    public WeaponPartType partType;
    public string Name;

    public bool Unlocked { get; set; }
    public bool Selected { get; set; }

    public PartOption(WeaponPartType _partType, string _name, bool _unlocked, bool _selected)
    {
        partType = _partType;
        Name = _name;
        Unlocked = _unlocked;
        Selected = _selected;
    }
}

/// <summary>
/// Unity layers the game's objects are put on at run time; each value is the layer index.
/// </summary>
public enum ULD_CollisionLayerType
{
    LayerCharacterWeapon = 9
}

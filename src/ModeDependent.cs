/// <summary>
/// Something in the match scene that belongs to one game mode: the mode initializes it when it is the room's mode
/// and destroys it when another mode is played.
/// </summary>
public interface ModeDependent
{
    void Initialize();

    void DestroyMode();
}

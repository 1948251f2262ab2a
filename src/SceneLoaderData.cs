/// <summary>
/// What RougeGameManager hands to the loader scene: the build index to load, and whether the loader
/// waits for the player before switching to it.
/// </summary>
public class SceneLoaderData
{
    public int levelIndex;
    public bool waitForPlayerInput;
}

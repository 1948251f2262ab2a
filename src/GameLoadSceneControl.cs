/*
 * Splash step: after waitTime seconds it loads the connection scene if "TutorialComplete" is
 * saved, otherwise the tutorial.
 */
using UnityEngine;

public class GameLoadSceneControl : MonoBehaviour
{
    public float waitTime = 1.5f;

    // Use this for initialization
    void Start()
    {
        // Invoke finds the method by its name string, so renaming GotoConnectionScene silently
        // stops the scene change.
        Invoke("GotoConnectionScene", waitTime);
    }

    public void GotoConnectionScene()
    {
        if (PlayerPrefs.HasKey("TutorialComplete"))
        {
            Singleton<RougeGameManager>.GetInstance().LoadLevel(RougeGameManager.GameScenes.ConnectionScene);
        }
        else
        {
            Singleton<RougeGameManager>.GetInstance().LoadLevel(RougeGameManager.GameScenes.TutorialScene);
        }
    }

    /// <summary>
    /// Removing the key sends the next launch back to the tutorial.
    /// </summary>
    public void ClearKey()
    {
        PlayerPrefs.DeleteKey("TutorialComplete");
    }
}

using UnityEngine;

// The host's placeholder for the tutorial scene, whose scripts are not part of this code: it marks the tutorial
// done, as finishing it would, and opens the connection scene.
public class TutorialPlaceholder : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.SetInt("TutorialComplete", 1);
        RougeGameManager.GetInstance().LoadLevel(RougeGameManager.GameScenes.ConnectionScene);
    }
}

using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The SceneLoader scene's script: loads the scene that RougeGameManager.sceneLoaderData names,
/// in the background with a progress bar. With waitForPlayerInput the loaded scene is switched to
/// only when the player presses Continue.
/// </summary>
public class SceneLoaderControl : MonoBehaviour
{
    public Image progressBar;

    /// <summary>Shown once the scene is ready and the loader waits for the player.</summary>
    public GameObject continueGO;

    private AsyncOperation loadOperation;

    private void Start()
    {
        continueGO.SetActive(false);
        progressBar.fillAmount = 0f;

        RougeGameManager.GetInstance().ClearAllResourceRequest();
        StartCoroutine(LoadLevel(RougeGameManager.GetInstance().sceneLoaderData));
    }

    private IEnumerator LoadLevel(SceneLoaderData data)
    {
        loadOperation = SceneManager.LoadSceneAsync(data.levelIndex);
        loadOperation.allowSceneActivation = !data.waitForPlayerInput;

        // With activation held back, progress stops at 0.9 once the scene is ready.
        while (!loadOperation.isDone && loadOperation.progress < 0.9f)
        {
            progressBar.fillAmount = loadOperation.progress / 0.9f;
            yield return null;
        }

        progressBar.fillAmount = 1f;

        if (data.waitForPlayerInput)
        {
            continueGO.SetActive(true);
        }
    }

    /// <summary>
    /// The player's click once the scene is ready.
    /// </summary>
    public void Continue()
    {
        if (loadOperation != null && loadOperation.progress >= 0.9f)
        {
            loadOperation.allowSceneActivation = true;
        }
    }
}

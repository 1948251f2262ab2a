using UnityEngine;

/// <summary>
/// A full-screen cover: FadeIn brings it up (alpha to 1), FadeOut takes it away (alpha to 0), over
/// the given seconds (0 = at once).
/// </summary>
public class ScreenFadeComponent : MonoBehaviour
{
    public enum FadeType
    {
        FadeIn,
        FadeOut
    }

    public CanvasGroup canvasGroup;

    private float targetAlpha;
    private float fadeSpeed;

    public void Fade(FadeType type, float time)
    {
        targetAlpha = type == FadeType.FadeIn ? 1f : 0f;

        if (time <= 0f)
        {
            fadeSpeed = 0f;
            canvasGroup.alpha = targetAlpha;
        }
        else
        {
            fadeSpeed = 1f / time;
        }
    }

    private void Update()
    {
        if (fadeSpeed > 0f && canvasGroup.alpha != targetAlpha)
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, fadeSpeed * Time.deltaTime);
        }
    }
}

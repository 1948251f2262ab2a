using UnityEngine;

/// <summary>
/// One page of a scene's PageManager, registered under pageName. Initialize runs once when the
/// manager wakes and leaves the page closed; Open shows it (index picks a panel or mode of the
/// page); close hides it after closeWaitTime, the length of its close transition.
/// </summary>
public class Page : MonoBehaviour
{
    public string pageName;

    public float closeWaitTime = 0.3f;

    public bool isActive { get; private set; }

    public virtual void Initialize()
    {
        isActive = false;
        gameObject.SetActive(false);
    }

    public virtual void Open(int index = 0)
    {
        CancelInvoke(nameof(DisablePage));
        gameObject.SetActive(true);
        isActive = true;
    }

    public virtual void close()
    {
        isActive = false;
        Invoke(nameof(DisablePage), closeWaitTime);
    }

    private void DisablePage()
    {
        gameObject.SetActive(false);
    }
}

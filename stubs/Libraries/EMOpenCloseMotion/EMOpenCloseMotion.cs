// Stand-in for the UI motion asset EMOpenCloseMotion — no animation: Open shows, Close hides at once.
using UnityEngine;

public partial class EMOpenCloseMotion : MonoBehaviour
{
    public void Open(bool force = false)
    {
        gameObject.SetActive(true);
    }

    public void Close(bool force = false)
    {
        gameObject.SetActive(false);
    }

    // The object is left as it is.
    public void SetStateToClose()
    {
    }
}

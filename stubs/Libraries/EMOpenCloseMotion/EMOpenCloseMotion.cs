// Stand-in for the UI motion asset EMOpenCloseMotion — no animation: Open shows, Close hides at once.
using UnityEngine;

public partial class EMOpenCloseMotion : MonoBehaviour
{
    public enum MotionState
    {
        Open,
        Closed
    }

    public MotionState motionState = MotionState.Open;

    public void Open(bool force = false)
    {
        motionState = MotionState.Open;
        gameObject.SetActive(true);
    }

    public void Close(bool force = false)
    {
        motionState = MotionState.Closed;
        gameObject.SetActive(false);
    }

    // The object is left as it is.
    public void SetStateToClose()
    {
        motionState = MotionState.Closed;
    }
}

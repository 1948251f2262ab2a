// Stand-in for the UI motion asset (EMOpenCloseMotion): a panel's open/close motion. The stand-in has no
// animation: Open shows the GameObject at once, Close hides it, and motionState says which was last asked for.
using UnityEngine;

public partial class EMOpenCloseMotion : MonoBehaviour
{
    public enum MotionState
    {
        Open,
        Closed
    }

    public MotionState motionState = MotionState.Open;

    // force replays the opening even when already open; without an animation both come to the same.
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

    // Puts the motion in its closed state without playing it (the object is left as it is).
    public void SetStateToClose()
    {
        motionState = MotionState.Closed;
    }
}

using Unbounded;

/// <summary>
/// What the capture point widget shows of one point: who leans on it and how far (0..1, 1 is fully owned), and
/// whether that is the local player's team.
/// </summary>
public class CapturePointData
{
    public bool owned;
    public Team owner;
    public float ownerShipPercent;
}

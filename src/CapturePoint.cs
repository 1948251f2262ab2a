using System.Collections.Generic;
using SensorToolkit;
using UnityEngine;
using Unbounded;

/// <summary>
/// One capture zone (A, B or C) of the capture point mode. Its range sensor finds the player triggers in the zone;
/// the mode's master reads it each pulse, and the point itself tells the mode when the local player enters or
/// leaves the zone (the zone widget). Ownership runs from 0 (blue owns) through 100 (neutral) to 200 (red owns).
/// </summary>
public class CapturePoint : MonoBehaviour
{
    public string CaptureName;
    public CapturePoint_Mode.CapturePointLocation capturePointLocation;
    public CapturePoint_Mode capturePointMode;

    [Space(5)]
    [Header("HUD")]
    public Texture2D Icon;
    public Texture2D Arrow;
    public Transform captureTransform;
    public bl_HudInfo hud_info;

    [Space(5)]
    [Header("Zone")]
    public RangeSensor rangeSensor;
    [Tooltip("Seconds between checks of the local player in the zone.")]
    public float localCheckRate = 0.25f;

    public Team owner { get; set; }

    public int ownerShip { get; set; }

    public bool localPlayerInZone { get; private set; }

    float lastLocalCheck;

    void Awake()
    {
        ownerShip = 100;
        owner = Team.None;
    }

    void Update()
    {
        if (Time.time < lastLocalCheck + localCheckRate)
        {
            return;
        }
        lastLocalCheck = Time.time;

        bool inZone = isLocalPlayerInZone();
        if (inZone == localPlayerInZone)
        {
            return;
        }

        localPlayerInZone = inZone;
        if (inZone)
        {
            capturePointMode.PlayerEnterZone((int)capturePointLocation);
        }
        else
        {
            capturePointMode.PlayerLeaveZone();
        }
    }

    void OnDisable()
    {
        if (localPlayerInZone)
        {
            localPlayerInZone = false;
            capturePointMode.PlayerLeaveZone();
        }
    }

    bool isLocalPlayerInZone()
    {
        rangeSensor.Pulse();
        List<GameObject> detected = rangeSensor.GetDetected();
        for (int i = 0; i < detected.Count; i++)
        {
            if (!detected[i].CompareTag("PlayerTrigger"))
            {
                continue;
            }
            PlayerTrigger trigger = detected[i].GetComponent<PlayerTrigger>();
            if (trigger != null && trigger.isLocalPlayer && !trigger.isDead)
            {
                return true;
            }
        }
        return false;
    }
}

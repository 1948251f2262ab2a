/*
 * Drives the capture-point HUD: three fixed point widgets plus a main panel for the point the
 * local player stands in, all fed by CapturePoint_Mode data. The mode's InZone event reports zone
 * entry and exit; entry shows the main panel after a short delay and exit hides it. Match events
 * from MatchNetworkManager start per-frame easing on JoinMatch and refresh ownership targets on
 * UpdateScoreBoard. Ownership values go from getCapturePointData into each component's ownerShip,
 * and Update eases each fill image toward that target. InitializeHandler must run before zone
 * events can arrive, since InZone is subscribed only once the mode is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

/// <summary>
/// UI pieces for one capture point. ownerShip is the target that the handler eases fillImage
/// toward, and a value of exactly 1 counts as full ownership when choosing between Defending and
/// Capturing.
/// </summary>
[System.Serializable]
public class CapturePointComponent
{
    public CapturePoint_Mode.CapturePointLocation location;
    public GameObject gameObject;
    public TextMeshProUGUI captureName;
    public Image fillImage;
    public GameObject ownerImage;
    public float ownerShip;
}

public class CapturePointUIHandler : Singleton<CapturePointUIHandler>, ModeDependent
{
    public CapturePoint_Mode capturePointMode;
    public CapturePointComponent capturePointA;
    public CapturePointComponent capturePointB;
    public CapturePointComponent capturePointC;
    public CapturePointComponent mainCapturePoint;
    public TextMeshProUGUI captureObjectiveText;
    /// <summary>
    /// True after a nonzero zone entry and false after a zone exit; while it is true, Update also
    /// eases the main panel's fill.
    /// </summary>
    public bool mainPointOpen;
    /// <summary>
    /// Set by the JoinMatch event; until then Update does nothing.
    /// </summary>
    bool start;

    /// <summary>
    /// The point the main panel shows, stored by OnEnterZone so the delayed OpenMain can read it.
    /// </summary>
    CapturePoint_Mode.CapturePointLocation currentLocation;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void InitializeHandler(CapturePoint_Mode capturePoint_Mode)
    {
        // Assigned before SetActive so that OnEnable, if it runs now, can also subscribe to
        // InZone.
        capturePointMode = capturePoint_Mode;

        // OnEnable may have subscribed already (SetActive runs it on an inactive handler): subscribe once
        gameObject.SetActive(true);
        capturePointMode.InZone -= OnEnterZone;
        capturePointMode.InZone += OnEnterZone;
        NetworkSingleton<MatchNetworkManager>.GetInstance().matchEvents -= GetMatchEvent;
        NetworkSingleton<MatchNetworkManager>.GetInstance().matchEvents += GetMatchEvent;
    }

    /// <summary>
    /// Runs on every activation. matchEvents is always subscribed, but InZone only once a mode has
    /// been set; the Unity null check on capturePointMode skips it before InitializeHandler.
    /// </summary>
    void OnEnable()
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().matchEvents += GetMatchEvent;
        if (capturePointMode)
        {
            capturePointMode.InZone += OnEnterZone;
        }
    }

    /// <summary>
    /// Mirrors OnEnable so that a disabled handler receives neither event.
    /// </summary>
    void OnDisable()
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().matchEvents -= GetMatchEvent;
        if (capturePointMode)
        {
            capturePointMode.InZone -= OnEnterZone;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Fill easing is held back until JoinMatch, and the main panel is eased only while it is
        // open.
        if (start)
        {
            HandleCapturePointHeader(capturePointA);
            HandleCapturePointHeader(capturePointB);
            HandleCapturePointHeader(capturePointC);
            if (mainPointOpen)
                HandleCapturePointHeader(mainCapturePoint);
        }
    }

    /// <summary>
    /// A location of 0 closes the main panel and its objective text and cancels any OpenMain still
    /// waiting. Any other value is cast to the location enum, and the panel opens 0.15 seconds
    /// later. CancelInvoke drops every pending call, so an entry followed quickly by an exit never
    /// shows the panel.
    /// </summary>
    private void OnEnterZone(int location)
    {
        if (location == 0)
        {
            mainPointOpen = false;
            mainCapturePoint.gameObject.SetActive(false);
            captureObjectiveText.gameObject.SetActive(false);
            CancelInvoke("OpenMain");
            return;
        }
        currentLocation = (CapturePoint_Mode.CapturePointLocation)location;
        mainPointOpen = true;
        Invoke("OpenMain", 0.15f);
    }

    /// <summary>
    /// Fills the main panel at once from current data, with no easing. It picks Defending when the
    /// local side owns the point at full ownership (ownerShip == 1) and Capturing otherwise, so an
    /// owned point at 0.6 still reads Capturing. Missing data leaves the panel hidden, and any
    /// exception is caught and logged.
    /// </summary>
    private void OpenMain()
    {
        try
        {

            // Match It With Flag
            CapturePointData _capturePointData = capturePointMode.getCapturePointData(currentLocation);

            if (_capturePointData == null)
                return;

            mainCapturePoint.location = currentLocation;
            mainCapturePoint.captureName.text = currentLocation.ToString();
            mainCapturePoint.ownerShip = capturePointMode.getCapturePointData(currentLocation).ownerShipPercent;
            mainCapturePoint.fillImage.fillAmount = mainCapturePoint.ownerShip;
            mainCapturePoint.fillImage.color = capturePointMode.getColor(_capturePointData.owner);

            bool owner = capturePointMode.isOwner(_capturePointData.owner) && mainCapturePoint.ownerShip == 1;

            // Open Page And Setup Based On Conditions
            if (owner)
            {
                if (captureObjectiveText)
                {
                    captureObjectiveText.text = "Defending " + currentLocation.ToString();
                }


                if (mainCapturePoint.ownerImage)
                {
                    mainCapturePoint.ownerImage.SetActive(true);
                }
            }
            else
            {
                if (captureObjectiveText)
                {
                    captureObjectiveText.text = "Capturing " + currentLocation.ToString();
                }


                if (mainCapturePoint.ownerImage)
                {
                    mainCapturePoint.ownerImage.SetActive(false);
                }
            }
            captureObjectiveText.gameObject.SetActive(true);
            mainCapturePoint.gameObject.SetActive(true);
        }
        catch
        {
            Debug.Log("Error in OpenMain");
        }
    }

    /// <summary>
    /// Moves the fill a deltaTime*10 step toward ownerShip. At 60 fps t is about 0.167, so a fill
    /// of 0 aiming for 1 reaches about 0.167 after one frame. Mathf.Lerp clamps t, so below 10 fps
    /// the fill jumps straight to the target.
    /// </summary>
    private void HandleCapturePointHeader(CapturePointComponent capturePointComponent)
    {
        try
        {
            capturePointComponent.fillImage.fillAmount = Mathf.Lerp(capturePointComponent.fillImage.fillAmount, capturePointComponent.ownerShip, Time.deltaTime * 10);
        }
        catch
        {
            Debug.Log("Error in HandleCapturePointHeader");
        }
    }
    /// <summary>
    /// Updates only the target ownerShip, the fill colour and the owner image; the visible fill
    /// follows through Update. With main set, it also rewrites the objective text, using the
    /// location that OpenMain stored on the component.
    /// </summary>
    private void GetOwnerShip(CapturePointComponent capturePointComponent, bool main = false)
    {
        try
        {
            CapturePointData _capturePointData = capturePointMode.getCapturePointData(capturePointComponent.location);
            if (_capturePointData == null)
                return;

            capturePointComponent.ownerShip = _capturePointData.ownerShipPercent;
            capturePointComponent.fillImage.color = capturePointMode.getColor(_capturePointData.owner);
            bool owner = capturePointMode.isOwner(_capturePointData.owner) && capturePointComponent.ownerShip == 1;
            if (main)
            {
                if (owner)
                {
                    if (captureObjectiveText)
                    {
                        captureObjectiveText.text = "Defending " + capturePointComponent.location.ToString();
                    }
                }
                else
                {
                    if (captureObjectiveText)
                    {
                        captureObjectiveText.text = "Capturing " + capturePointComponent.location.ToString();
                    }
                }
            }

            if (capturePointComponent.ownerImage)
            {
                capturePointComponent.ownerImage.SetActive(owner);
            }
        }
        catch
        {
            Debug.Log("Error while in GetOwnerShip");
        }
    }


    /// <summary>
    /// Only activates the object; OnEnable then handles the subscriptions.
    /// </summary>
    public void Initialize()
    {
        gameObject.SetActive(true);
    }

    public void DestroyMode()
    {
        // Unity disables an object before destroying it, so OnDisable removes the event handlers.
        Destroy(gameObject);
    }

    /// <summary>
    /// Only JoinMatch and UpdateScoreBoard act; the other codes are ignored.
    /// </summary>
    void GetMatchEvent(MatchNetworkManager.MatchEventCode matchEventCode, object[] content)
    {
        switch (matchEventCode)
        {
            case MatchNetworkManager.MatchEventCode.EnterGame:
                break;
            case MatchNetworkManager.MatchEventCode.Waiting:
                {
                    break;
                }
            case MatchNetworkManager.MatchEventCode.JoinMatch:
                {
                    start = true;
                    break;
                }
            case MatchNetworkManager.MatchEventCode.UpdateScoreBoard:
                {
                    GetOwnerShip(capturePointA);
                    GetOwnerShip(capturePointB);
                    GetOwnerShip(capturePointC);
                    // Passing main=true makes the objective text follow the point the player is
                    // in; this runs whether or not the panel is open.
                    GetOwnerShip(mainCapturePoint, true);
                    break;
                }
            case MatchNetworkManager.MatchEventCode.KillEvent:
                {
                    break;
                }
            case MatchNetworkManager.MatchEventCode.GameOver:
                {
                    break;
                }
        }
    }
}

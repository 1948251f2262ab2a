/*
 * Shows the match clock and the two scores in the header, reading every value from
 * MatchNetworkManager. The JoinMatch event starts the per-frame clock and sets the goal score, and
 * UpdateScoreBoard refreshes both scores.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MatchHeader : MonoBehaviour
{

    [Header("Components")]
    public TextMeshProUGUI minuteText;
    public TextMeshProUGUI secondsText;

    [Space(5)]
    public TextMeshProUGUI ownerScore;
    public TextMeshProUGUI otherScore;

    [Space(5)]
    public TextMeshProUGUI goalText;


    bool start;
    /// <summary>
    /// Set once Start has subscribed. On first activation OnEnable runs before Start, so this flag
    /// keeps that call from subscribing twice. Later re-enables resubscribe after OnDisable has
    /// removed the handler.
    /// </summary>
    bool subscribed;
    private void Start()
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().matchEvents += updateScore;
        subscribed = true;
    }
    void OnEnable()
    {
        if (subscribed)
            NetworkSingleton<MatchNetworkManager>.GetInstance().matchEvents += updateScore;
    }
    void OnDisable()
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().matchEvents -= updateScore;
    }

    // Update is called once per frame
    public void Update()
    {
        if (start)
        {
            // If getGameTime gives whole seconds, 125 shows as 02 and 05. PadLeft only pads, so
            // 6000 seconds shows 100 minutes.
            minuteText.text = (NetworkSingleton<MatchNetworkManager>.GetInstance().getGameTime() / 60).ToString().PadLeft(2, '0');
            secondsText.text = (NetworkSingleton<MatchNetworkManager>.GetInstance().getGameTime() % 60).ToString().PadLeft(2, '0');
        }
    }

    void updateScore(MatchNetworkManager.MatchEventCode matchEventCode, object[] content)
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
                    goalText.text = NetworkSingleton<MatchNetworkManager>.GetInstance().getGoalScore().ToString();
                    // Scores are refreshed only when the event carries content. The content itself
                    // is never read; the values come from the manager.
                    if (content != null)
                    {
                        ownerScore.text = NetworkSingleton<MatchNetworkManager>.GetInstance().getOwnerScore().ToString();
                        otherScore.text = NetworkSingleton<MatchNetworkManager>.GetInstance().getOtherScore().ToString();
                    }
                    break;
                }
            case MatchNetworkManager.MatchEventCode.UpdateScoreBoard:
                {
                    if (content != null)
                    {
                        ownerScore.text = NetworkSingleton<MatchNetworkManager>.GetInstance().getOwnerScore().ToString();
                        otherScore.text = NetworkSingleton<MatchNetworkManager>.GetInstance().getOtherScore().ToString();
                    }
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

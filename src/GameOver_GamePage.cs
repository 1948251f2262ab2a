using PlayFab;
using TMPro;
using UnityEngine;

/// <summary>
/// The page shown when the match is over: won or lost, then the match's stats uploaded to the account with what
/// they earned (cash, a match crate). Leaving goes back to the main menu.
/// </summary>
public class GameOver_GamePage : Page
{
    public TextMeshProUGUI resultText;
    public TextMeshProUGUI rewardText;

    public override void Open(int index = 0)
    {
        base.Open(index);
        resultText.text = NetworkSingleton<MatchNetworkManager>.GetInstance().didWin ? "Victory" : "Defeat";
        rewardText.text = string.Empty;
        Singleton<UserManager>.GetInstance().UpdatePlayerStatistics(OnStatsUpdated, OnStatsFailed);
    }

    void OnStatsUpdated(StatsUpdateData statsData, PlayerMatchStatData matchStats, int cashEarned)
    {
        rewardText.text = "Kills " + matchStats.killCount + "  Deaths " + matchStats.deathCount + "  Score " + matchStats.playerScore
            + "\nCash +" + cashEarned + (string.IsNullOrEmpty(statsData.Result.CrateType) ? "" : "\nCrate " + statsData.Result.CrateType);
    }

    void OnStatsFailed(PlayFabError error)
    {
        rewardText.text = error.ErrorMessage;
    }

    public void LeaveMatch()
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().LeaveMatch();
        Singleton<RougeGameManager>.GetInstance().LoadLevel_Async(RougeGameManager.GameScenes.MainMenu);
    }
}

/*
 * Writes the leaderboard loaded at login into one text field. It sorts a copy, so UserManager's
 * stored list keeps its order.
 */
using System.Collections.Generic;
using System.Text;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

/// <summary>
/// The XP leaderboard around the player, as loaded at login (UserManager.playerLeaderboard): one
/// line per player, highest XP first.
/// </summary>
public class StaticsticListComponent : MonoBehaviour
{
    public TextMeshProUGUI leaderBoardText;

    public void DisplayLeaderBoard()
    {
        StringBuilder lines = new StringBuilder();
        List<PlayerLeaderboardEntry> leaderboard = Singleton<UserManager>.GetInstance().playerLeaderboard;

        if (leaderboard != null)
        {
            List<PlayerLeaderboardEntry> sorted = new List<PlayerLeaderboardEntry>(leaderboard);
            sorted.Sort(UserManager.GetSortPlayerByXP);

            for (int i = 0; i < sorted.Count; i++)
            {
                // Players with no display name are listed by their PlayFab id.
                string name = string.IsNullOrEmpty(sorted[i].DisplayName) ? sorted[i].PlayFabId : sorted[i].DisplayName;
                // Position is zero-based, so the entry at Position 0 is shown as rank 1.
                lines.AppendLine((sorted[i].Position + 1) + ". " + name + "  " + sorted[i].StatValue + " XP");
            }
        }

        // With no leaderboard loaded, the text is left empty.
        leaderBoardText.text = lines.ToString();
    }
}

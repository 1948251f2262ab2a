/*
 * Runs a free-for-all match over Photon. Every player is on Team.Free, each player's score lives
 * in their own "Score" property, and the room keeps "topPlayer" and "topPlayerScore". A kill adds
 * 100 to the killer's score through RegisterKill. GameModeKillHandler then raises the room's top
 * score if it is beaten and sends GameOver once MaxScore is reached, and TimeEndGame sends
 * GameOver with a tie flag when time runs out. RecieveEvent turns that event into EndGame_Free,
 * and the property and connection callbacks keep the local score fields in step with the room
 * through UpdateRoomScore.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Linq;
using UnityEngine;
using Unbounded;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class FreeForAll_Mode : BaseGameMode {
    /// <summary>
    /// The GameOver payload is two bytes: the winner's player ID cast to byte, then 1 for a
    /// possible tie or 0 otherwise.
    /// </summary>
    public enum EventCodes : int {
        GameOver = 10
    }

    [Header("Scores")]
    [Space(5f)]
    public int topScore;
    public int playerScore;

    void Start() {
    }

    protected override Hashtable SetupPhotonRoomProperties() {
        var modeSettings = Singleton<GameSettingsManager>.GetInstance().gameModeSettings.freeForAllMatchSettings;
        // MatchLength comes from the same free-for-all settings that SetupGame reads, so both
        // paths agree.
        MatchLength = modeSettings.MatchLength;

        return new Hashtable() {
            { "topPlayer",      -1   },
            { "topPlayerScore", 0    },
            { "GameSetup",      true },
            { "Score",          0    },
            { "GameStart",      PhotonNetwork.time }
        };
    }

    public override void SetupGame(float matchStartTime) {
        var modeSettings = Singleton<GameSettingsManager>.GetInstance().gameModeSettings.freeForAllMatchSettings;
        // Base setup runs first, then MatchLength and MaxScore are written from the settings, so
        // they replace any value base setup assigns to them.
        base.SetupGame(matchStartTime);
        MatchLength = modeSettings.MatchLength;
        MaxScore = modeSettings.MaxScore;
    }

    protected override void LocalStart() {
    }

    public override Team SelectTeam(int playerID) {
        // Every player goes to Team.Free, whatever the ID.
        return Team.Free;
    }

    public override RegisterKillData RegisterKill(PhotonPlayer killer, PhotonPlayer victim, bool headShot) {
        var result = base.RegisterKill(killer, victim, headShot);

        // The killer's current Score gets a flat 100, with no headshot bonus. The new total rides
        // in killerHash for the caller to apply, because the property is not written here.
        var score = (int)killer.CustomProperties["Score"];
        score += 100;
        result.killerHash.Add("Score", score);

        return result;
    }

    public override void GameModeKillHandler(PhotonPlayer killer, PhotonPlayer victim) {
        var hash = new Hashtable();
        // Compares the killer's stored Score to the room's best. For example, 300 against 200
        // makes the killer topPlayer with 300, while 200 against 200 changes nothing, so whoever
        // reached a score first keeps the lead.
        var newScore = (int)killer.CustomProperties["Score"];
        var topScore = (int)PhotonNetwork.room.CustomProperties["topPlayerScore"];
        if (newScore > topScore) {
            hash.Add("topPlayerScore", newScore);
            hash.Add("topPlayer", killer.ID);
            PhotonNetwork.room.SetCustomProperties(hash);
            // GameOver is sent only when this kill also set a new top score, and the tie byte is 0
            // because the leader is strictly above the previous top.
            if (newScore >= MaxScore) {
                SendEvent((byte)EventCodes.GameOver, new byte[] { (byte)killer.ID, 0 });
            }
        }
    }

    public override void TimeEndGame() {
        var topPlayerID = (int)PhotonNetwork.room.CustomProperties["topPlayer"];
        var topPlayerScore = (int)PhotonNetwork.room.CustomProperties["topPlayerScore"];
        // The tie flag is 1 when nobody ever led (-1) or when any other player holds exactly the
        // top score. For example, player 3 leads with 500 and player 5 also has 500, so the flag
        // is 1. With no leader, (byte)-1 goes out as 255.
        var tieCode = topPlayerID == -1 || PhotonNetwork.playerList.Any(p => p.ID != topPlayerID && Equals(p.CustomProperties["Score"], topPlayerScore)) ? 1 : 0;
        SendEvent((byte)EventCodes.GameOver, new byte[] { (byte)topPlayerID, (byte)tieCode });
    }

    public override void RecieveEvent(byte eventCode, byte[] content = null) {
        EventCodes code = (EventCodes)eventCode;
        switch (code) {
            case EventCodes.GameOver:
                int winnerID = content[0];
                int winnerTie = content[1];
                // With the tie flag set, each client decides for itself: the result is a draw (-1)
                // if the named leader can't be found or if the local player's Score equals the
                // leader's. For example, the leader and a player at 500 both see -1, while a third
                // player at 300 still sees the leader as the winner.
                if (winnerTie == 1) {
                    var potentialWinner = PhotonPlayer.Find(winnerID);
                    if (potentialWinner != null) {
                        if ((int)potentialWinner.CustomProperties["Score"] == (int)PhotonNetwork.player.CustomProperties["Score"]) {
                            winnerID = -1;
                        }
                    } else {
                        winnerID = -1;
                    }
                }
                matchNetworkManager.EndGame_Free(winnerID);
                // gameEnded is checked by OnPhotonPlayerDisconnected, so the master stops
                // reassigning the leader after this point.
                gameEnded = true;
                if (winnerID == -1) {
                    Debug.Log("No Winner");
                } else {
                    Debug.Log("Winner is " + PhotonPlayer.Find(winnerID).NickName);
                }
                break;
        }
    }

    public override void RoomPropertiesChanged(Hashtable propertiesThatChanged) {
        if (isKeyInHash(propertiesThatChanged, new string[] { "topPlayerScore", "Score" })) {
            UpdateRoomScore();
        }
    }

    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
        PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
        Hashtable changedProps = playerAndUpdatedProps[1] as Hashtable;
        // A Score change from any player triggers a refresh of the local score fields.
        if (isKeyInHash(changedProps, new string[] { "Score" })) {
            UpdateRoomScore();
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        if (!isInitialized) return;
        // When the leader leaves, the master client makes the first entry of
        // getPlayerScore(Team.Free) the new topPlayer with that entry's Score. Other clients also
        // schedule lateUpdateScore two seconds later, on top of the immediate refresh below.
        if (_isMasterClient && !gameEnded) {
            int topPlayer = (int)PhotonNetwork.room.CustomProperties["topPlayer"];
            if (topPlayer == otherPlayer.ID) {
                var freePlayers = NetworkSingleton<MatchNetworkManager>.GetInstance().getPlayerScore(Team.Free);
                var hash = new Hashtable();
                hash.Add("topPlayerScore", (int)freePlayers[0].CustomProperties["Score"]);
                hash.Add("topPlayer", freePlayers[0].ID);
                PhotonNetwork.room.SetCustomProperties(hash);
            }
        } else {
            Invoke("lateUpdateScore", 2f);
        }
        UpdateRoomScore();
    }

    public override void OnMasterClientSwitch(PhotonPlayer newMasterClient) {
        // Only the new master acts. If the recorded leader still resolves to a player but is not
        // among the free players, the lead passes to the first list entry; if the ID resolves to
        // nobody, nothing changes.
        if (!_isMasterClient) return;
        int topPlayer = (int)PhotonNetwork.room.CustomProperties["topPlayer"];
        PhotonPlayer tPlayer = PhotonPlayer.Find(topPlayer);
        if (tPlayer != null) {
            var freePlayers = NetworkSingleton<MatchNetworkManager>.GetInstance().getPlayerScore(Team.Free);
            if (!freePlayers.Contains(tPlayer)) {
                var hash = new Hashtable();
                hash.Add("topPlayerScore", (int)freePlayers[0].CustomProperties["Score"]);
                hash.Add("topPlayer", freePlayers[0].ID);
                PhotonNetwork.room.SetCustomProperties(hash);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke in OnPhotonPlayerDisconnected, so renaming it breaks that
    /// string call.
    /// </summary>
    void lateUpdateScore() {
        UpdateRoomScore();
    }

    /// <summary>
    /// Copies the room's top score and the local Score into fields, and sets otherScore from
    /// getPlayerScore(Team.Free): index 1 when the local player is at index 0, otherwise index 0.
    /// With a single player, otherScore stays 0. A failed cast or a missing property is caught and
    /// only logged.
    /// </summary>
    void UpdateRoomScore() {
        if (!isInitialized) return;
        try {
            topScore = (int)PhotonNetwork.room.CustomProperties["topPlayerScore"];
            otherScore = 0;
            playerScore = (int)PhotonNetwork.player.CustomProperties["Score"];

            var playerGamers = matchNetworkManager.getPlayerScore(Team.Free);
            if (playerGamers.Count > 1) {
                var otherPlayerIndex = (playerGamers[0] == PhotonNetwork.player) ? 1 : 0;
                otherScore = (int)playerGamers[otherPlayerIndex].CustomProperties["Score"];
            }

            ownerScore = playerScore;
            matchNetworkManager.UpdateScoreBoardEvent();
        } catch {
            Debug.Log("Something went wrong!");
        }
    }
}

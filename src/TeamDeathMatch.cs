/*
 * Runs a red-versus-blue team match over Photon. New players join the smaller team, a kill adds
 * 120 for a headshot or 100 otherwise to the killer's own Score, and each kill adds one to the
 * team's byte-typed RedScore or BlueScore room property. GameModeKillHandler sends GameOver when
 * that team count reaches MaxScore, and TimeEndGame sends it with the leader taken from
 * isGameOver(true). RecieveEvent ends the match through EndGame_Team and fills the score fields,
 * while RoomPropertiesChanged and UpdateRoomScore keep redScore, blueScore, ownerScore and
 * otherScore matched to the room.
 */
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;
using Unbounded;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class TeamDeathMatch_Mode : BaseGameMode {
    /// <summary>
    /// The GameOver payload is the winning Team as a byte, then the red score and the blue score.
    /// </summary>
    public enum EventCodes : int {
        GameOver = 10
    }

    [Header("Scores")]
    [Space(5f)]
    public int redScore;
    public int blueScore;

    protected void Awake() {
    }

    protected override Hashtable SetupPhotonRoomProperties() {
        var modeSettings = Singleton<GameSettingsManager>.GetInstance().gameModeSettings.teamDeathMatchSettings;
        MatchLength = modeSettings.MatchLength;
        return new Hashtable() {
            { "RedScore",   (byte)0 },
            { "BlueScore",  (byte)0 },
            { "GameSetup",  true    },
            { "GameStart",  PhotonNetwork.time }
        };
    }

    public override void SetupGame(float matchStartTime) {
        var modeSettings = Singleton<GameSettingsManager>.GetInstance().gameModeSettings.teamDeathMatchSettings;
        base.SetupGame(matchStartTime);
        MatchLength = modeSettings.MatchLength;
        MaxScore = modeSettings.MaxScore;
    }

    protected override void LocalStart() {
    }

    public override Team SelectTeam(int playerID) {
        // The new player goes to the team with fewer members. On equal counts, Random.Range(1, 3)
        // returns 1 or 2 because the int upper bound is exclusive, so 1 picks Red and 2 picks
        // Blue. For example, 3 red and 2 blue gives Blue.
        int playerInRedCount = matchNetworkManager.GetPlayerInRedCount;
        int playerInBlueCount = matchNetworkManager.GetPlayerInBlueCount;
        Team selectedTeam = Team.None;
        if (playerInRedCount > playerInBlueCount) {
            selectedTeam = Team.Blue;
        } else if (playerInRedCount < playerInBlueCount) {
            selectedTeam = Team.Red;
        } else {
            int randomTeam = Random.Range(1, 3);
            selectedTeam = (randomTeam == 1) ? Team.Red : Team.Blue;
        }

        return selectedTeam;
    }

    public override RegisterKillData RegisterKill(PhotonPlayer killer, PhotonPlayer victim, bool headShot) {
        var result = base.RegisterKill(killer, victim, headShot);

        var score = (int)killer.CustomProperties["Score"];
        // A headshot adds 120 and any other kill adds 100 to the killer's personal Score, returned
        // in killerHash for the caller to apply; the team count is kept separately in
        // GameModeKillHandler.
        score += headShot ? 120 : 100;
        result.killerHash.Add("Score", score);

        return result;
    }

    public override void GameModeKillHandler(PhotonPlayer killer, PhotonPlayer victim) {
        // Team is stored as a byte, so it is unboxed as byte before the enum cast, and any team
        // other than Red is credited to BlueScore.
        Team killersTeam = (Team)(byte)killer.CustomProperties["Team"];
        string teamScoreName = killersTeam == Team.Red ? "RedScore" : "BlueScore";

        var hash = new Hashtable();
        int teamScore = (byte)PhotonNetwork.room.CustomProperties[teamScoreName];
        teamScore++;
        // The incremented count is written back as a byte; for example, RedScore 9 becomes 10.
        hash.Add(teamScoreName, (byte)teamScore);
        PhotonNetwork.room.SetCustomProperties(hash);

        UpdateRoomScore();
        // The end check uses the local incremented count, while the payload's scores come from
        // redScore and blueScore as refreshed by UpdateRoomScore just above.
        if (teamScore >= MaxScore) {
            SendEvent((byte)EventCodes.GameOver, new byte[] { (byte)killersTeam, (byte)redScore, (byte)blueScore });
        }
    }

    public override void TimeEndGame() {
        // With force set, isGameOver returns the leading team, or Team.None on a draw, and never
        // -1, so the cast always yields a Team. It also refreshes the redScore and blueScore
        // values sent in the payload.
        var team = (Team)isGameOver(true);
        SendEvent((byte)EventCodes.GameOver, new byte[] { (byte)team, (byte)redScore, (byte)blueScore });
    }

    public override void RecieveEvent(byte eventCode, byte[] content = null) {
        EventCodes code = (EventCodes)eventCode;
        switch (code) {
            case EventCodes.GameOver:
                var winnigTeam = (Team)content[0];
                matchNetworkManager.EndGame_Team(winnigTeam);
                // Final scores are taken from the payload rather than the room properties, then
                // mapped to the owner's side and the other side by OwnerPlayersTeam.
                redScore = content[1];
                blueScore = content[2];
                ownerScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? redScore : blueScore;
                otherScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? blueScore : redScore;
                matchNetworkManager.UpdateScoreBoardEvent();
                gameEnded = true;
                Debug.Log("Winner is " + winnigTeam + "|||-> Score: Red: " + redScore + " || Blue: " + blueScore);
                break;
        }
    }

    public override void RoomPropertiesChanged(Hashtable propertiesThatChanged) {
        if (isKeyInHash(propertiesThatChanged, new string[] { "RedScore", "BlueScore" })) {
            UpdateRoomScore();
        }
    }

    /// <summary>
    /// Returns -1 while neither team has reached MaxScore and force is off. Otherwise it returns
    /// the Team byte of the higher score, or Team.None when the scores are equal. For example, with
    /// MaxScore 30, red 30 and blue 28 return Red, while red 10 and blue 10 with force return None.
    /// It refreshes the score fields and the scoreboard either way.
    /// </summary>
    protected override int isGameOver(bool force = false) {
        redScore = (byte)PhotonNetwork.room.CustomProperties["RedScore"];
        blueScore = (byte)PhotonNetwork.room.CustomProperties["BlueScore"];

        ownerScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? redScore : blueScore;
        otherScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? blueScore : redScore;
        matchNetworkManager.UpdateScoreBoardEvent();

        bool gameOver = (redScore >= MaxScore || blueScore >= MaxScore);
        if (gameOver || force) {
            if (redScore > blueScore) {
                return (byte)Team.Red;
            }
            if (blueScore > redScore) {
                return (byte)Team.Blue;
            }
            return (byte)Team.None;
        }

        return -1;
    }

    public override void ModeUpdate() {
    }

    /// <summary>
    /// Reads both team counts from the room and maps them to ownerScore and otherScore by the local
    /// owner's team, with any team other than Red counted as Blue.
    /// </summary>
    void UpdateRoomScore() {
        redScore = (byte)PhotonNetwork.room.CustomProperties["RedScore"];
        blueScore = (byte)PhotonNetwork.room.CustomProperties["BlueScore"];

        ownerScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? redScore : blueScore ;
        otherScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? blueScore : redScore ;
        matchNetworkManager.UpdateScoreBoardEvent();
    }

    void EndGame(Team winningTeam) {
        // Only the master client reads the scores and sends the event.
        if (!PhotonNetwork.isMasterClient) return;
        redScore = (byte)PhotonNetwork.room.CustomProperties["RedScore"];
        blueScore = (byte)PhotonNetwork.room.CustomProperties["BlueScore"];

        SendEvent((byte)EventCodes.GameOver, new byte[] { (byte)winningTeam });
    }
}


[System.Serializable]
public class PlayerKillStats {
    public int kill;
    public int killed;
}

[System.Serializable]
public class RegisterKillData {
    public Hashtable deadPlayerHash;
    public Hashtable killerHash;
    /// <summary>
    /// Both tables start empty, so RegisterKill overrides can Add entries such as Score to
    /// killerHash without creating it first.
    /// </summary>
    public RegisterKillData() {
        killerHash = new Hashtable();
        deadPlayerHash = new Hashtable();
    }
}

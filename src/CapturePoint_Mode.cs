/*
 * Runs a three-point capture mode over Photon. The master client regularly checks who stands in
 * each point and moves that point's ownership value between 0 (Blue) and 200 (Red). It writes
 * ownership and team scores into room custom properties, and clients read them back when they
 * change to refresh scores and HUD colors. Capture, protection and losing changes go out as
 * network events, which each receiver turns into its own player's view and raises as a static
 * event. Team scores also grow on a timer for each fully held point, and the match ends at
 * MaxScore or when time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using System;
using Unbounded;

/// <summary>
/// Each point's ownership is an int in room properties: 100 is neutral, each step up favours Red
/// and each step down favours Blue, so 200 means Red fully holds it and 0 means Blue does.
/// </summary>
public class CapturePoint_Mode : BaseGameMode
{
    [Space(5)]
    [Header("Color")]
    public Color ownColor;
    public Color notOwnColor;
    public Color neturalColor;

    [Space(5)]
    [Header("Capture Points")]
    public GameObject capturePointsHolder;
    /// <summary>
    /// Each point's CaptureName is the room property key for its ownership value, and CaptureName +
    /// "_Team" holds the team that last reached full ownership of it.
    /// </summary>
    [Space(5)] public CapturePoint capturePointA;
    public CapturePoint capturePointB;
    public CapturePoint capturePointC;

    [Header("Scores")]
    public int redScore;
    public int blueScore;

    [Space(5)]
    [Header("Game Mode Varaibles")]
    public int captureScore = 4;
    /// <summary>
    /// How far each distinct living player moves a point's ownership per pulse: up for Red, down
    /// for Blue.
    /// </summary>
    public int ownerShipScore = 5;
    /// <summary>
    /// Personal "Score" given to each player of the capturing or protecting team who is inside the
    /// point; these two values are not overwritten by SetupGame.
    /// </summary>
    public int playerCaptureScore = 300;
    public int playerProtectScore = 150;

    [Space(5)]
    [Header("Rates")]
    public float pulseRate = 1.0F;
    public float scoreUpdateRate = 10.0F;

    /// <summary>
    /// Time.time marks compared against the two rates in ModeUpdate; both are reset when the room
    /// properties are built.
    /// </summary>
    float lastPulseTime;
    float lastScoreUpdateTime;

    /// <summary>
    /// Static, so listeners can subscribe without a reference to the mode; it carries events
    /// already turned into the local player's view, plus a score amount.
    /// </summary>
    public static event CatureEvent OnCapturePointEvent;

    //event that tells the zonerUI that the player is in a point
    public event voidEvent InZone;
    public void PlayerEnterZone(int zoneIndex)
    {
        if(InZone != null)
        {
            InZone(zoneIndex);
        }
    }


    //event that tells the zonerUI that the player is NOT in a point
    public void PlayerLeaveZone()
    {
        if (InZone != null)
        {
            // 0 means "not in a point"; it cannot collide with a point index, because
            // CapturePointLocation values start at 1.
            InZone(0);
        }
    }


    protected void Start()
    {
        // The points stay hidden until LocalStart turns them on.
        capturePointsHolder.SetActive(false);
    }

    /// <summary>
    /// Setups the photon room.
    /// </summary>
    /// <returns></returns>
    protected override ExitGames.Client.Photon.Hashtable SetupPhotonRoomProperties()
    {
        // Every point starts at 100 (neutral) with a team byte of 0 and both scores at 0; the same
        // keys are read back with int and byte casts everywhere else, so the types must match.
        ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable() {
            { "RedScore", 0},
            { "BlueScore", 0},
            { "GameSetup", true },
            { "GameStart", PhotonNetwork.time },
            { capturePointA.CaptureName, 100},
            { capturePointB.CaptureName, 100},
            { capturePointC.CaptureName, 100},
            { capturePointA.CaptureName + "_Team", (byte)0 },
            { capturePointB.CaptureName + "_Team", (byte)0 },
            { capturePointC.CaptureName + "_Team", (byte)0 },
        };

        // Both timers start now, so the first detection pass comes pulseRate seconds after setup.
        lastPulseTime = Time.time;
        lastScoreUpdateTime = Time.time;

        return roomProperties;
    }

    public override void SetupGame(float matchStartTime)
    {
        // Settings are read before base.SetupGame and applied after it, so they replace the
        // inspector values for match length, max score, scores and rates.
        var settings = GameSettingsManager.GetInstance().gameModeSettings.capturePointMatchSettings;
        base.SetupGame(matchStartTime);
        MatchLength = settings.MatchLength;
        MaxScore = settings.MaxScore;

        captureScore = settings.captureScore;
        ownerShipScore = settings.ownerShipScore;

        pulseRate = settings.pulseRate;
        scoreUpdateRate = settings.scoreUpdateRate;


        //create the point HUD for all three areas
        CreateCapturePointHUD(capturePointA);
        CreateCapturePointHUD(capturePointB);
        CreateCapturePointHUD(capturePointC);

        bl_HudManager.instance.showHUD = true;


        // The UI handler gets this instance so it can call back into getCapturePointData, getColor
        // and isOwner.
        CapturePointUIHandler.GetInstance().InitializeHandler(this);
    }

    /// <summary>
    ///This method is called when local Player enters a room, same as setup but has a place for mode to initialize like AddNeeded components
    /// </summary>
    protected override void LocalStart()
    {
        capturePointsHolder.SetActive(true);
        // Pulls the current ownership and scores from the room instead of assuming the starting
        // values; this needs the HUD entries from SetupGame, because CheckTeamStatus colors
        // hud_info.
        UpdateRoomScore();
    }

    public override Team SelectTeam(int playerID)
    {
        // Puts the new player on the smaller team; with 3 red and 2 blue the result is Blue, and
        // on a tie the choice is random.
        int red = matchNetworkManager.GetPlayerInRedCount;
        int blue = matchNetworkManager.GetPlayerInBlueCount;

        Team _team = Team.None;

        if (red > blue)
            _team = Team.Blue;
        else if (red < blue)
            _team = Team.Red;
        else
        {
            // The int overload of Random.Range excludes its upper bound, so rand is 1 or 2.
            int rand = UnityEngine.Random.Range(1, 3);
            _team = rand == 1 ? Team.Red : Team.Blue;
        }

        return _team;
    }

    private void CreateCapturePointHUD(CapturePoint capturePoint)
    {
        // The marker is kept on the point as hud_info so CheckTeamStatus can change its color
        // later.
        var HudInfo = new bl_HudInfo();
        HudInfo.m_Icon = capturePoint.Icon;
        HudInfo.ShowDistance = false;
        HudInfo.m_MaxSize = 70;
        HudInfo.m_Target = capturePoint.captureTransform.transform;
        HudInfo.Arrow = new bl_HudInfo.m_Arrow();
        HudInfo.Arrow.ArrowIcon = capturePoint.Arrow;
        HudInfo.HideOnCloseDistance = 8;
        bl_HudManager.instance.CreateHud(HudInfo);
        capturePoint.hud_info = HudInfo;
    }


    public override RegisterKillData RegisterKill(PhotonPlayer killer, PhotonPlayer victim, bool headShot)
    {
        var _data = base.RegisterKill(killer, victim, headShot);

        // The killer's "Score" custom property must already be an int, or this cast throws.
        int score = (int)killer.CustomProperties["Score"];
        // A headshot is worth 120 and any other kill 100, so a killer at 500 with a headshot gets
        // 620 in killerHash.
        int earnedScore = headShot ? 120 : 100;
        score += earnedScore;

        _data.killerHash.Add("Score", score);

        return _data;
    }

    /// <summary>
    /// Kills change no team score in this mode; only the killer's personal Score is updated, in
    /// RegisterKill.
    /// </summary>
    public override void GameModeKillHandler(PhotonPlayer killer, PhotonPlayer victim)
    {
    }



    public override void TimeEndGame()
    {
        // With force set, isGameOver names the team with the higher score even below MaxScore, and
        // Team.None on a tie.
        Unbounded.Team _winning_Team = (Unbounded.Team)isGameOver(true);
        SendEvent((byte)EventCodes.GameOver, new int[] { (int)_winning_Team, redScore, blueScore });
    }



    public override void ModeUpdate()
    {
        // Only the master client runs the simulation; other clients follow through room properties
        // and events.
        if (PhotonNetwork.isMasterClient)
        {
            //we want to check what players are holding a point above the set rate
            if (Time.time > lastPulseTime + pulseRate)
            {
                HandlePointDetection();
                lastPulseTime = Time.time;
            }

            //update the team score at the set rate
            if (Time.time > lastScoreUpdateTime + scoreUpdateRate)
            {
                HandleTeamScore();
                lastScoreUpdateTime = Time.time;
            }
        }
    }

    /// <summary>
    /// content is laid out as [team, point location, player IDs...] for capture and protect events,
    /// [team, location] for losing events and [winner, red, blue] for game over.
    /// </summary>
    public override void RecieveEvent(byte eventCode, int[] content = null)
    {
        // Any exception, such as a content array shorter than a case reads, is logged and dropped,
        // so a bad event leaves this client unchanged.
        try
        {
            EventCodes code = (EventCodes)eventCode;

            Team team = Team.None;
            CapturePointLocation pointLocation = CapturePointLocation.A; 

            switch (code)
            {
                //game over event
                case EventCodes.GameOver:
                    Team winnerTeam = (Team)content[0];
                    matchNetworkManager.EndGame_Team(winnerTeam);

                    redScore = content[1];
                    blueScore = content[2];
                    // ownerScore is the local player's team score and otherScore the opponent's,
                    // so the scoreboard reads from the local player's side.
                    ownerScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? redScore : blueScore;
                    otherScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? blueScore : redScore;

                    matchNetworkManager.UpdateScoreBoardEvent();

                    gameEnded = true;

                    Debug.Log("Winner is " + winnerTeam + "|||-> Score: Red: " + redScore + " || Blue: " + blueScore);


                    break;

                //some team has taken a point
                case EventCodes.CaputurePoint:
                    // A Team.None capture is the notice calculateRoomHash sends when a point
                    // crosses neutral; it is ignored here.
                    team = (Team)content[0];
                    pointLocation = (CapturePointLocation)content[1];

                    if(team == Team.None)
                    {
                        return;
                    }
                    else
                    {
                        Debug.Log(EventCodes.CaputurePoint + ": " + content.Length);
                    }

                    //we are the team 
                    if (getOwnerTeam() == team)
                    {
                        //we may have been the players who captured the team
                        bool playerInvolved = false;
                        // Entries after index 1 are the IDs of players who took part; a capture
                        // event sent without them grants nobody a personal bonus.
                        if (content.Length > 2)
                        {
                            playerInvolved = playerIsInvolved(content, 2);
                        }

                        if (playerInvolved)
                        {
                            // The local user record gets a reduced share: 300 / 2.5 = 120 with the
                            // default playerCaptureScore.
                            UserManager.GetInstance().AddScore((int)(playerCaptureScore / 2.5f));
                        }

                        // Teammates who were not in the point get the same event with an amount of
                        // 0.
                        SendMatchEvent(EventCodes.CaputurePoint, pointLocation, playerInvolved ? playerCaptureScore : 0);

                        Debug.Log(team + " has captured " + pointLocation);

                    }
                    //the other team has taken the point 
                    else
                    {
                        // For the other team, the same network capture becomes a LostPoint notice
                        // with no score.
                        SendMatchEvent(EventCodes.LostPoint, pointLocation);

                        Debug.Log(((team == Team.Red) ? Team.Blue : Team.Red) + " lost " + pointLocation);
                    }

                    break;
                
                //the team is protecting their own points 
                case EventCodes.ProtectedPoint :
                    team = (Team)content[0];
                    pointLocation = (CapturePointLocation)content[1];

                    if (getOwnerTeam() == team)
                    {

                        //we may have been the players who protected the team
                        bool playerInvolved = false;
                        if (content.Length > 2)
                        {
                            playerInvolved = playerIsInvolved(content, 2);
                        }

                        if (playerInvolved)
                        {
                            // With the default playerProtectScore, 150 / 2.5 = 60.
                            UserManager.GetInstance().AddScore((int)(playerProtectScore / 2.5f));
                        }

                        SendMatchEvent(EventCodes.ProtectedPoint, pointLocation, playerInvolved ? playerProtectScore : 0);

                        Debug.Log(team + " has protected " + pointLocation);

                    }
                    //the other team is attempting to take their we took the point 
                    else
                    {
                        // For the other team, a point restored to full by its holders shows up as
                        // their own FailedAttack.
                        SendMatchEvent(EventCodes.FailedAttack, pointLocation);

                        Debug.Log(((team == Team.Red) ? Team.Blue : Team.Red) + " failed at capturing " + pointLocation);
                    }

                    break;

                case EventCodes.LosingPoint:
                    // Here team is the side whose hold is weakening: that team sees LosingPoint
                    // and the other sees CapturingPoint.
                    team = (Team)content[0];
                    pointLocation = (CapturePointLocation)content[1];
                    Debug.Log(EventCodes.LosingPoint + ": " + content.Length);

                    if (getOwnerTeam() == team)
                    {
                        SendMatchEvent(EventCodes.LosingPoint, pointLocation);
                        Debug.Log(team + " is losing " + pointLocation);
                    }
                    //the other team is taking the point 
                    else
                    {
                        SendMatchEvent(EventCodes.CapturingPoint, pointLocation);
                        Debug.Log(((team == Team.Red) ? Team.Blue : Team.Red) + " is capturing " + pointLocation);
                    }

                    break;

            }
        }
        catch
        {
            Debug.Log("Error here");
        }
    }
    /// <summary>
    /// Method checks to see if this players ID is included in an int array 
    /// </summary>
    /// <param name="allPlayers"></param>
    /// <param name="startIndex"></param>
    /// <returns></returns>
    private bool playerIsInvolved(int[] allPlayers, int startIndex = 0)
    {
        // Callers pass startIndex 2 so the team and location slots are never mistaken for a player
        // ID.
        for(int i = startIndex; i < allPlayers.Length; i++)
        {
            if(allPlayers[i] == PhotonNetwork.player.ID)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// returns the team of tthis player 
    /// </summary>
    /// <returns></returns>
    private Team getOwnerTeam()
    {
        return NetworkSingleton<MatchNetworkManager>.GetInstance().OwnerPlayersTeam;
    }

    /// <summary>
    /// amount defaults to 0 for events that carry no personal score.
    /// </summary>
    private void SendMatchEvent(EventCodes eventCodes, CapturePointLocation pointLocation, int amount = 0)
    {
        //event sends the event, the point and how much it was worth
        if(OnCapturePointEvent != null)
        {
            OnCapturePointEvent(eventCodes, pointLocation, amount);
        }
    }

    /// <summary>
    /// "_Team" keys are not watched; calculateRoomHash only writes them in the same hash as a
    /// changed ownership key, which does trigger the update.
    /// </summary>
    public override void RoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
        //Scores or point ownership have changed, so update our local copy of them
        if (isKeyInHash(propertiesThatChanged, new string[] { "RedScore", "BlueScore", capturePointA.CaptureName, capturePointB.CaptureName, capturePointC.CaptureName}))
            UpdateRoomScore();
    }


    /// <summary>
    /// Checks if the game is over
    /// </summary>
    /// <param name="force"></param>
    protected override int isGameOver(bool force = false)
    {
        // Scores come straight from room properties, so the result reflects the last properties
        // the room holds, not the local fields.
        redScore = (int)PhotonNetwork.room.CustomProperties["RedScore"];
        blueScore = (int)PhotonNetwork.room.CustomProperties["BlueScore"];

        ownerScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? redScore : blueScore;
        otherScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? blueScore : redScore;

        matchNetworkManager.UpdateScoreBoardEvent();

        // Returns -1 while neither team has reached MaxScore and force is false; otherwise it
        // returns the leading team as an int, or Team.None on a tie.
        bool GameOver = redScore >= MaxScore || blueScore >= MaxScore;
        if (GameOver || force)
        {
            if (redScore > blueScore)
                return (int)Team.Red;
            else if (blueScore > redScore)
                return (int)Team.Blue;
            else
                return (int)Team.None;
        }
        else
            return -1;
    }

    /// <summary>
    /// Updates the our local information about the game 
    /// </summary>
    private void UpdateRoomScore()
    {
        // Copies each point's ownership from the room into the CapturePoint, then recolors its HUD
        // marker and refreshes the team scores.
        capturePointA.ownerShip = (int)PhotonNetwork.room.CustomProperties[capturePointA.CaptureName];
        capturePointB.ownerShip = (int)PhotonNetwork.room.CustomProperties[capturePointB.CaptureName];
        capturePointC.ownerShip = (int)PhotonNetwork.room.CustomProperties[capturePointC.CaptureName];

        //handle the teamstate
        CheckTeamStatus(capturePointA);
        CheckTeamStatus(capturePointB);
        CheckTeamStatus(capturePointC);

        redScore = (int)PhotonNetwork.room.CustomProperties["RedScore"];
        blueScore = (int)PhotonNetwork.room.CustomProperties["BlueScore"];

        ownerScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? redScore : blueScore;
        otherScore = matchNetworkManager.OwnerPlayersTeam == Team.Red ? blueScore : redScore;

        matchNetworkManager.UpdateScoreBoardEvent();
    }

    /// <summary>
    /// Only the master sends the game-over event; the scores it sends are re-read from room
    /// properties.
    /// </summary>
    void EndGame(Team winningTeam)
    {
        if (!PhotonNetwork.isMasterClient)
            return;

        redScore = (int)PhotonNetwork.room.CustomProperties["RedScore"];
        blueScore = (int)PhotonNetwork.room.CustomProperties["BlueScore"];

        SendEvent((byte)EventCodes.GameOver, new int[] { (int)winningTeam, redScore, blueScore});
    }



    /// <summary>
    /// One detection pass: it samples every point, works out new ownership and capture bonuses into
    /// one shared hash and score table, sends capture and protect events, writes the room
    /// properties, then checks for a win.
    /// </summary>
    private void HandlePointDetection()
    {
        try
        {
            //New room properties
            var _newHash = new ExitGames.Client.Photon.Hashtable();

            //Team score, this is where we store their final score
            Dictionary<string, int> _team_Score = new Dictionary<string, int> {
                { "RedScore", (int)PhotonNetwork.room.CustomProperties["RedScore"] },
                { "BlueScore", (int)PhotonNetwork.room.CustomProperties["BlueScore"] }, };

            //Check detected things on the trigger and handle logic
            List<GameObject> _players_In_A = getDetectedPlayerInPoint(capturePointA);
            List<GameObject> _players_In_B = getDetectedPlayerInPoint(capturePointB);
            List<GameObject> _players_In_C = getDetectedPlayerInPoint(capturePointC);

            // All three points add to the same _team_Score and _newHash, so two captures in one
            // pulse both add captureScore to the same starting total.
            CapturePointHandleData dataA = calculateRoomHash(capturePointA, _players_In_A, ref _team_Score, ref _newHash);
            CapturePointHandleData dataB = calculateRoomHash(capturePointB, _players_In_B, ref _team_Score, ref _newHash);
            CapturePointHandleData dataC = calculateRoomHash(capturePointC, _players_In_C, ref _team_Score, ref _newHash);

            if (dataA != null)
            {
                HandleCaptureData(dataA, _players_In_A);
            }
            if (dataB != null)
            {
                HandleCaptureData(dataB, _players_In_B);
            }
            if (dataC != null)
            {
                HandleCaptureData(dataC, _players_In_C);
            }

            // Only positive totals are written, so a score still at 0 is never resent.
            foreach (var tScore in _team_Score)
            {
                if (tScore.Value > 0)
                    _newHash.Add(tScore.Key, tScore.Value);
            }

            // Ownership and score changes for all three points go to the room in one call, which
            // in turn triggers RoomPropertiesChanged.
            PhotonNetwork.room.SetCustomProperties(_newHash, null, false);

            // The win check reads room properties right after the write above.
            int winningTeam = isGameOver();
            if (winningTeam != -1)
            {
                EndGame((Team)winningTeam);
            }
        }
        catch
        {
            Debug.LogError("error here: HandlePointDetection");
        }
    }

    /// <summary>
    /// Only data from calculateRoomHash reaches here, which means the point just hit full ownership
    /// for data.team.
    /// </summary>
    private void HandleCaptureData(CapturePointHandleData data, List<GameObject> players)
    {
        var playerIDS = conquerorsID(players, data.team);
        // With two credited players, content is [team, location, id1, id2], length 4.
        int[] content = new int[playerIDS.Count + 2];//add two to hold the team and index
        content[0] = (int)data.team;
        content[1] = (int)data.capturePointLocation;

        for (int i = 0; i < playerIDS.Count; i++)
        {
            content[i+2] = playerIDS[i];
        }

        switch (data.eventCodes)
        {
            case EventCodes.ProtectedPoint:
                for (var i = 0; i < playerIDS.Count; i++)
                {
                    // Each credited player's own "Score" property rises by the protect value.
                    GrantPoints(playerIDS[i], playerProtectScore);
                }

                SendEvent((byte)EventCodes.ProtectedPoint, content);
                break;
            case EventCodes.CaputurePoint:
                for(var i = 0; i < playerIDS.Count; i++)
                {
                    GrantPoints(playerIDS[i], playerCaptureScore);
                }

                SendEvent((byte)EventCodes.CaputurePoint, content);
                break;
        }
    }

    private void GrantPoints(int id, int amount )
    {
        // A player who has left the room is not found and is skipped; a found player must already
        // hold an int "Score".
        var scoringPlayer = PhotonPlayer.Find(id);
        if (scoringPlayer != null)
        {
            var hash = new ExitGames.Client.Photon.Hashtable();
            int start_points = (int)scoringPlayer.CustomProperties["Score"];
            start_points += amount;
            hash.Add("Score", start_points);
            scoringPlayer.SetCustomProperties(hash, null, false);
        }

    }

    /// <summary>
    /// Collects the Photon owner IDs of living players of the given team inside the point, counting
    /// each player once.
    /// </summary>
    private List<int> conquerorsID(List<GameObject> players, Team team)
    {
        List<NetworkPlayer> fullList = new List<NetworkPlayer>();
        List<int> playerIDS = new List<int>();
        //multiple players are capturing this point
        for (int i = 0; i < players.Count; i++)
        {
            var tag = players[i].tag;

            if (tag != "PlayerTrigger" && tag != "RemoteTrigger")
                continue;

            // The NetworkPlayer is taken from the root of the trigger's hierarchy.
            var netPlayer = players[i].transform.root.GetComponent<NetworkPlayer>();

            if (netPlayer.isDead)
                continue;

            if (netPlayer.myTeam != team)
                continue;


            // A player with several trigger colliders in range is kept only once, by reference.
            if(fullList.Find((netP) => {
                return netP == netPlayer;
            }) != null)
            {
                continue;
            }

            fullList.Add(netPlayer);
            playerIDS.Add(netPlayer.myPhotonView.ownerId);
        }

        return playerIDS;
    }

    /// <summary>
    /// Timed payout: each point at full ownership adds captureScore to its owner, the totals are
    /// written back, then the win condition is checked.
    /// </summary>
    private void HandleTeamScore()
    {
        try
        {
            //New room properties
            var _newHash = new ExitGames.Client.Photon.Hashtable();

            //get current point scores
            int A_Score = (int)PhotonNetwork.room.CustomProperties[capturePointA.CaptureName];
            int B_Score = (int)PhotonNetwork.room.CustomProperties[capturePointB.CaptureName];
            int C_Score = (int)PhotonNetwork.room.CustomProperties[capturePointC.CaptureName];

            //Team score, this is where we store their final score
            Dictionary<string, int> _team_Score = new Dictionary<string, int> {
                { "RedScore", (int)PhotonNetwork.room.CustomProperties["RedScore"] },
                { "BlueScore", (int)PhotonNetwork.room.CustomProperties["BlueScore"] }, };

            GiveOwnerPoints(A_Score, ref _team_Score);
            GiveOwnerPoints(B_Score, ref _team_Score);
            GiveOwnerPoints(C_Score, ref _team_Score);

            foreach (KeyValuePair<string, int> tScore in _team_Score)
            {
                if (tScore.Value > 0)
                    _newHash.Add(tScore.Key, tScore.Value);

            }


            // If both scores are still 0, nothing is written.
            if (_newHash.Count > 0)
                PhotonNetwork.room.SetCustomProperties(_newHash, null, false);

            int winningTeam = isGameOver();
            if (winningTeam != -1)
            {
                EndGame((Team)winningTeam);
            }
        }
        catch
        {
            Debug.LogError("Error here: HandleTeamScore");
        }
    }

    /// <summary>
    /// Points at 200 pay Red and points at 0 pay Blue; with A = 200, B = 0, C = 130 and
    /// captureScore 4, each team gains 4.
    /// </summary>
    private void GiveOwnerPoints(int pointOwnerShip, ref Dictionary<string, int> teamScores)
    {
        if (pointOwnerShip == 200)
        {
            teamScores["RedScore"] += captureScore;
        }
        else if (pointOwnerShip == 0)
        {
            teamScores["BlueScore"] += captureScore;
        }

        //if this point is neutral  then do nothing
    }



    /// <summary>
    /// Updates the teams score and changes the capture point owner 
    /// </summary>
    /// <param name="capturePoint"></param>
    /// <param name="playersInPoint"></param>
    /// <param name="teamScore"></param>
    /// <param name="hashTable"></param>
    /// <returns></returns>
    private CapturePointHandleData calculateRoomHash(CapturePoint capturePoint, List<GameObject> playersInPoint,
        ref Dictionary<string, int> teamScore, ref ExitGames.Client.Photon.Hashtable hashTable)
    {
        // Returns data only when the point reaches full ownership (0 or 200); every other change
        // returns null but may still send losing or neutral events.
        CapturePointHandleData data = null;

        //calculates the change to owner ship for the capturepoint 
        int ownerShipChange = calculateOwnerShipChange(playersInPoint);

        // The current value is read from room properties, not from capturePoint.ownerShip.
        int currentOwnerShip = (int)PhotonNetwork.room.CustomProperties[capturePoint.CaptureName];

        int newOwnerShip = GetCapturePointOwnerShip(ownerShipChange, currentOwnerShip);

        if(currentOwnerShip != newOwnerShip)
        {
            if (newOwnerShip == 200 && currentOwnerShip != 200)
            {

                //Red has captured the capture 
                if ((byte)PhotonNetwork.room.CustomProperties[capturePoint.CaptureName + "_Team"] != (byte)Team.Red)
                {
                    teamScore["RedScore"] += captureScore;          
                    data = new CapturePointHandleData() { eventCodes = EventCodes.CaputurePoint, team = Team.Red, capturePointLocation = capturePoint.capturePointLocation };
                }
                else
                {
                    data = new CapturePointHandleData() { eventCodes = EventCodes.ProtectedPoint, team = Team.Red, capturePointLocation = capturePoint.capturePointLocation };
                }

                hashTable.Add(capturePoint.CaptureName + "_Team", (byte)Team.Red);
                capturePoint.owner = Team.Red;

            }
            else if (newOwnerShip == 0 && currentOwnerShip != 0)
            {

                //Blue has captured the capture 
                if ((byte)PhotonNetwork.room.CustomProperties[capturePoint.CaptureName + "_Team"] != (byte)Team.Blue)
                {
                    teamScore["BlueScore"] += captureScore;
                    data = new CapturePointHandleData() { eventCodes = EventCodes.CaputurePoint, team = Team.Blue, capturePointLocation = capturePoint.capturePointLocation };
                }
                else
                {
                    data = new CapturePointHandleData() { eventCodes = EventCodes.ProtectedPoint, team = Team.Blue, capturePointLocation = capturePoint.capturePointLocation };
                }

                hashTable.Add(capturePoint.CaptureName + "_Team", (byte)Team.Blue);
                capturePoint.owner = Team.Blue;
            }
            else if (newOwnerShip != 0 && newOwnerShip != 200)
            {

                //both teams are present or no team is present

                //if someone recaptures a point 
                // we want to check if  the capture score is less than 100 && newCapture score >= 100 
                // OR
                // we want to check if the capture score is greater than 100 and the new capture score is <= 100 
                if ((currentOwnerShip < 100 && newOwnerShip >= 100)
                    || (currentOwnerShip > 100 && newOwnerShip <= 100))
                {
                    // Crossing the neutral line clears the stored team, so a later return to full
                    // counts as a capture. Example: Red at 200 pushed to 95 sets None; Red
                    // returning to 200 then scores. 100 to 105 is not a crossing, because 100 is
                    // not below 100.
                    hashTable.Add(capturePoint.CaptureName + "_Team", (byte)Team.None);
                    SendEvent((byte)EventCodes.CaputurePoint, new int[] { (int)Team.None, (int)capturePoint.capturePointLocation });
                }

                // Any partial value leaves the point with no owner.
                capturePoint.owner = Team.None;

            }
            //If one team is losing their stronghold then we want to send a event
            if(currentOwnerShip == 200 && newOwnerShip < 200)
            {
                // Red held 200 and has now dropped below it.
                SendEvent((byte)EventCodes.LosingPoint, new int[] { (int)Team.Red, (int)capturePoint.capturePointLocation });
            }
            else if(currentOwnerShip == 0 && newOwnerShip > 0)
            {
                SendEvent((byte)EventCodes.LosingPoint, new int[] { (int)Team.Blue, (int)capturePoint.capturePointLocation });
            }
            else if (currentOwnerShip == 100 && newOwnerShip != 100)
            {
                // Leaving exact neutral, the side the value moves away from counts as losing: 100
                // to 105 sends Blue, and 100 to 95 sends Red.
                SendEvent((byte)EventCodes.LosingPoint, new int[] { (int)(newOwnerShip < 100 ? Team.Red : Team.Blue), (int)capturePoint.capturePointLocation });
            }


            // The new ownership value is written only when it differs from the current one.
            hashTable.Add(capturePoint.CaptureName, newOwnerShip);
        }

        return data;

    }


    /// <summary>
    /// Pulse refreshes the sensor before GetDetected returns what is in range.
    /// </summary>
    private List<GameObject> getDetectedPlayerInPoint(CapturePoint capturePoint)
    {
        //get all the information about the point
        capturePoint.rangeSensor.Pulse();
        return capturePoint.rangeSensor.GetDetected();
    }

    /// <summary>
    /// A zero change returns the value unchanged; otherwise it clamps to 0–200, so 198 + 10 gives
    /// 200 and 3 − 5 gives 0.
    /// </summary>
    private int GetCapturePointOwnerShip(int change, int captruePointOwnerShip)
    {
        if (Mathf.Abs(change) > 0)
        {
            captruePointOwnerShip += change;
            return Mathf.Clamp(captruePointOwnerShip, 0, 200);
        }
        else
        {
            return captruePointOwnerShip;
        }
    }

    /// <summary>
    /// Net push from players in the point: with ownerShipScore 5, two Red and one Blue give +5, and
    /// equal numbers cancel to 0.
    /// </summary>
    private int calculateOwnerShipChange(List<GameObject> allPlayers)
    {
        int ownerShipChange = 0;
        List<NetworkPlayer> fullList = new List<NetworkPlayer>();
        //multiple players are capturing this point
        for (int i = 0; i < allPlayers.Count; i++)
        {
            var tag = allPlayers[i].tag;

            if (tag != "PlayerTrigger" && tag != "RemoteTrigger")
                continue;

            // Here the NetworkPlayer is taken from three parents above the trigger object.
            var netPlayer = allPlayers[i].transform.parent.parent.parent.GetComponent<NetworkPlayer>();

            if (netPlayer.isDead)
                continue;

           // As in conquerorsID, each player counts only once however many triggers it has in
           // range.
           if( fullList.Find((w) => {
                return w == netPlayer;
            }) != null) 
            {   
                continue;
            }

            fullList.Add(netPlayer);



            if (netPlayer.myTeam == Team.Red)
            {
                ownerShipChange += ownerShipScore;
            }
            else if (netPlayer.myTeam == Team.Blue)
            {
                ownerShipChange -= ownerShipScore;
            }
        }

        return ownerShipChange;
    }



    /// <summary>
    /// Colors the point's HUD marker by full ownership from the local player's side; any partial
    /// value uses the neutral color.
    /// </summary>
    private void CheckTeamStatus(CapturePoint point)
    {
        Team myTeam = matchNetworkManager.OwnerPlayersTeam;

        if(point.ownerShip == 200)
        {
            bool isMyTeam = myTeam == Team.Red;
            point.hud_info.m_Color = isMyTeam ? ownColor : notOwnColor;
        }
        else if(point.ownerShip == 0)
        {
            bool isMyTeam = myTeam == Team.Blue;
            point.hud_info.m_Color = isMyTeam ? ownColor : notOwnColor;
        }
        else
        {
            point.hud_info.m_Color = neturalColor;
        }
    }

    CapturePointData getData(CapturePoint capturePoint)
    {
        //if game hasn't stared then return
        if (!startedMatch)
            return null;

        CapturePointData cpData = new CapturePointData();
        // owned compares the point's owner field, which only changes in calculateRoomHash.
        cpData.owned = capturePoint.owner == matchNetworkManager.OwnerPlayersTeam;

        // Percent is the distance from neutral: ownership 150 gives Red 0.5, and 40 gives Blue
        // 0.6.
        if(capturePoint.ownerShip > 100)
        {
            cpData.owner = Unbounded.Team.Red;
            cpData.ownerShipPercent = (capturePoint.ownerShip - 100) / 100.0F;
        }
        else if(capturePoint.ownerShip < 100)
        {
            cpData.owner = Unbounded.Team.Blue;
            cpData.ownerShipPercent = (100 - capturePoint.ownerShip) / 100.0F;
        }
        else
        {
            cpData.ownerShipPercent = 0;
            cpData.owner = Team.None;
        }

        return cpData;
    }

    /// <summary>
    /// Team.None gets the neutral color; otherwise the color depends on whether the team is the
    /// local player's.
    /// </summary>
    public Color getColor(Team team)
    {
        if (team == Team.None)
            return neturalColor;

        bool isMyteam = team == matchNetworkManager.OwnerPlayersTeam;
        return isMyteam ? ownColor : notOwnColor;
    }

    public bool isOwner(Team team)
    {
        return team == matchNetworkManager.OwnerPlayersTeam;
    }

    /// <summary>
    /// Any location other than A, B or C returns null, as does every location before the match
    /// starts.
    /// </summary>
    public CapturePointData getCapturePointData(CapturePointLocation location)
    {
        switch (location)
        {
            case CapturePointLocation.A:
                return getData(capturePointA); 
                case CapturePointLocation.B:
                return getData(capturePointB);
            case CapturePointLocation.C:
                return getData(capturePointC);
        }

        return null;
    }

    #region class for handling points data  
    /// <summary>
    /// Result of one point's detection step: which event to send, for which team and point.
    /// </summary>
    public class CapturePointHandleData
    {
        public EventCodes eventCodes;
        public CapturePointLocation capturePointLocation;
        public Team team;
    }
    #endregion

    #region EventCode
    /// <summary>
    /// Signature of OnCapturePointEvent; amount is the personal score tied to the event, or 0.
    /// </summary>
    public delegate void CatureEvent(EventCodes eventCode, CapturePointLocation location, int amount);
    /// <summary>
    /// Values run one after another from 10, so GameOver is 11 and LostPoint is 17; they are cast
    /// to byte for SendEvent.
    /// </summary>
    public enum EventCodes
    {
        None = 10,
        GameOver,
        ProtectedPoint,
        FailedAttack,
        CaputurePoint,
        LosingPoint,
        CapturingPoint,
        LostPoint

    }

    /// <summary>
    /// Numbered from 1 so the location can go into event content and zone indices while 0 stays
    /// free.
    /// </summary>
    public enum CapturePointLocation
    {
        A = 1,
        B = 2,
        C = 3
    }

    /// <summary>
    /// Signature of InZone; z is a zone index, 0 meaning outside every point.
    /// </summary>
    public delegate void voidEvent(int z);
    #endregion

}

/*
 * Match flow states, each holding the MatchNetworkManager it drives and moving on by calling its
 * EnterState. InitMatch sends the master client to WaitingForPlayers and other clients to Waiting;
 * once enough players are ready the master goes through SettingUpMatch and GameModeSetup to
 * JoinTeam, whose Update keeps requesting a team. InGame opens the main page, MatchEnd reports the
 * end of the game, and LoadLevel times a five-second flag on the master.
 */
using UnityEngine;

namespace RogueAgents.States.MatchNetworkStates
{
    public abstract class MatchNetworkStates : State
    {
        public MatchNetworkManager matchManager;

        public MatchNetworkStates(MatchNetworkManager _matchManager)
        {
            matchManager = _matchManager;
        }
    }

    public class InitMatch : MatchNetworkStates
    {
        public InitMatch(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }

        public override void Enter()
        {
            // Only the master calls InitReady, before every client initializes the match and shows
            // the Waiting page.
            if (PhotonNetwork.isMasterClient)
            {
                matchManager.InitReady();
            }
            matchManager.InitializeMatch();
            InGamePageManager pageManager = PageManager.GetInstance() as InGamePageManager;
            pageManager.OpenPage(InGamePageManager.Pages.Waiting, false);
        }

        public override void Exit()
        {

        }

        public override void Update()
        {
            // EnterState is called on the first Update, with the next state chosen by master
            // status.
            if (PhotonNetwork.isMasterClient)
            {
                matchManager.EnterState(MatchNetworkManager.MatchState.WaitingForPlayers); //evaluate if all players are in state of waiting and go to next state.
            }
            else
            {
                matchManager.EnterState(MatchNetworkManager.MatchState.Waiting);
            }
        }
    }

    public class WaitingForPlayers : MatchNetworkStates
    {
        Waiting_GamePage waiting_GamePage;
        bool hasSentMessage;
        public WaitingForPlayers(MatchNetworkManager _matchManager) : base(_matchManager)
        {
        }

        public override void Enter()
        {
            // Reset on every entry so the waiting message is written once per visit.
            hasSentMessage = false;
            InGamePageManager pageManager = PageManager.GetInstance() as InGamePageManager;
            waiting_GamePage = pageManager.GetPage(InGamePageManager.Pages.Waiting) as Waiting_GamePage;
        }
        public override void Exit()
        {}

        public override void Update()
        {
            // Example: with amountOfPlayersToStart 4 and 3 ready, the page shows "Need 4 players
            // to start match" once; at 4 ready the state moves to SettingUpMatch.
            if (matchManager.amountOfPlayerReady() >= matchManager.amountOfPlayersToStart)
            {
                matchManager.EnterState(MatchNetworkManager.MatchState.SettingUpMatch);
            }
            else if (!hasSentMessage && waiting_GamePage)
            {
                // Without a page, hasSentMessage stays false and the text is retried on each later
                // frame.
                waiting_GamePage.SetTextMessage("Need "+matchManager.amountOfPlayersToStart+" players to start match");
                hasSentMessage = true;
            }
        }
    }

    public class Waiting : MatchNetworkStates
    {
        public Waiting(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }
        public float lastRequestTime;

        public float initRequestRate = .5f;
        public override void Enter()
        {
            // Backdating by one interval makes the first Update send a request at once: entering
            // at 10.0 stores 9.5, a request goes out at 10.0, then again from 10.5.
            lastRequestTime = Time.time - initRequestRate;
        }
        public override void Exit()
        {

        }

        public override void Update()
        {
            if (Time.time >= lastRequestTime + initRequestRate)
            {
                matchManager.RequestValidation();
                lastRequestTime = Time.time;
            }
        }
    }
    public class WaitingForMaster : MatchNetworkStates
    {
        public WaitingForMaster(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }
        public override void Enter()
        {

        }

        public override void Exit() {
        }

        public override void Update() {
        }
    }

    public class SettingUpMatch : MatchNetworkStates
    {
        public SettingUpMatch(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }

        public float setupTimerate = .5f;
        public float enterTime;
        public bool shouldStartGame;

        public override void Enter()
        {
            if (PhotonNetwork.isMasterClient)
            {
                matchManager.CreateMatch();
                // Only the master records enterTime and creates the match; other clients never
                // pass the check in Update.
                enterTime = Time.time;
            }
            shouldStartGame = false;
        }

        public override void Exit()
        {

        }
        public override void Update()
        {
            // shouldStartGame limits this to a single transition; example: entered at 20.0 with
            // setup done at 20.2, the master moves on at the first frame at or after 20.5.
            if (PhotonNetwork.isMasterClient && matchManager.matchSetupCompleted && !shouldStartGame && Time.time >= enterTime + setupTimerate)
            {
                shouldStartGame = true;
                matchManager.EnterState(MatchNetworkManager.MatchState.GameModeSetup);
            }
        }
    }
    public class GameModeSetup : MatchNetworkStates
    {
        float enterTime;
        public GameModeSetup(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }

        public override void Enter()
        {
            // Runs on every client that enters, with no master check, and hands over to JoinTeam
            // once more than 0.15 seconds have passed.
            matchManager.GameModeSetup();
            enterTime = Time.time;
        }

        public override void Exit()
        {
        }
        public override void Update()
        {
            if (Time.time > enterTime + 0.15f)
            {
                matchManager.EnterState(MatchNetworkManager.MatchState.JoinTeam);
            }
        }
    }

    public class JoinTeam : MatchNetworkStates
    {
        public JoinTeam(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }
        public float lastRequestTime;

        public float initRequestRate = 1;
        public override void Enter()
        {
            // Here lastRequestTime holds the next due time rather than the last send: entering at
            // 5.0 stores 4.0, requests at 5.0 and schedules the next at 6.0.
            lastRequestTime = Time.time - initRequestRate;
        }

        public override void Exit()
        {
        }
        public override void Update()
        {
            if(Time.time >= lastRequestTime)
            {
                matchManager.RequestTeam();
                lastRequestTime = Time.time + initRequestRate;
            }
        }
    }
    public class InGame : MatchNetworkStates
    {
        public InGame(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }

        public override void Enter()
        {
            InGamePageManager pageManager = PageManager.GetInstance() as InGamePageManager;
            pageManager.OpenPage(InGamePageManager.Pages.MainPage, 100, false);
        }
        public override void Exit()
        {
        }

        public override void Update()
        {
        }
    }
    public class MatchEnd : MatchNetworkStates
    {
        public MatchEnd(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }

        public override void Enter()
        {
            // Called on entry; Update and Exit do nothing while in this state.
            matchManager.GameEnded();
        }

        float enterTime;
        bool loadedNewLevel;
        public override void Exit()
        {
        }

        public override void Update()
        {
        }
    }

    public class LoadLevel : MatchNetworkStates
    {
        public LoadLevel(MatchNetworkManager _matchManager) : base(_matchManager)
        {

        }
        float enterTime;
        bool loadedNewLevel;
        public override void Enter()
        {
            enterTime = Time.time;
            loadedNewLevel = false;
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
            if(PhotonNetwork.isMasterClient)
            {
                // Master only: after strictly more than five seconds the flag flips once and stays
                // set, so the check cannot pass twice.
                if (!loadedNewLevel && Time.time > enterTime + 5)
                {
                    loadedNewLevel = true;
                }

            }
        }
    }
}

/*
 * Picks spawn positions for players, either from child SpawnEntity points under the inspector
 * holders or next to a living teammate. A client calls GetSpawnPoint with a callback. That stores
 * the callback and runs a local search that reserves nothing; its result is an index into the
 * current game mode's list, or -100 for the teammate checker. SetSpawnPoint, an RPC, runs a
 * reserving search for a given player and sends the index by RPC to that player. The receiving
 * GetSpawnPoint(int) turns the index into a SpawnInfo and calls the stored callback. If the result
 * did not come from the local search, it asks the master client a second later to end the
 * reservation. Only the index travels, so both ends must pick the same list for a game mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Sirenix.OdinInspector;

public class SpawnManager : Singleton<SpawnManager>
{
    [HeaderAttribute("Free")]
    public Transform free_spawnHolder;
    public Transform cp_spawnHolder;
    List<SpawnEntity> cp_SpawnPoints;

    [Space(2)]
    [HeaderAttribute("Team")]
    public Transform team_RedHolder;
    List<SpawnEntity> team_RedSpawnPoints;
    public Transform team_BlueHolder;
    List<SpawnEntity> team_BlueSpawnPoints;

    /// <summary>
    /// A SpawnEntity that is moved onto teammates to test whether spawning beside them is possible;
    /// the index -100 stands for it.
    /// </summary>
    public SpawnEntity teamSpawnChecker;

    [Space(5)]
    public LayerMask groundMask;

    List<SpawnEntity> free_SpawnPoints;

    public int spawnTries = 3;

    Action<SpawnInfo> spawnAction;

    int localTries;

    /// <summary>
    /// Index of the last spawn point received, kept for the delayed release; -1 until then.
    /// </summary>
    int reservedEntity = -1;

    /// <summary>
    /// Set when the current result came from the local search, which reserves nothing, so no
    /// release is sent.
    /// </summary>
    bool usedLocal;

    PhotonView myView;

    Transform playerToSpawnNextTo;

    protected override void SingletonAwake()
    {
        // Only active children are collected. A missing or childless holder leaves its list null
        // rather than empty.
        if (free_spawnHolder && free_spawnHolder.childCount > 0)
        {
            free_SpawnPoints = new List<SpawnEntity>();
            for (int i = 0; i < free_spawnHolder.childCount; i++)
            {
                if (free_spawnHolder.GetChild(i).gameObject.activeSelf)
                {
                    free_SpawnPoints.Add(free_spawnHolder.GetChild(i).GetComponent<SpawnEntity>());
                }
            }
        }

        if(cp_spawnHolder && cp_spawnHolder.childCount > 0)
        {
            cp_SpawnPoints = new List<SpawnEntity>();
            for (int i = 0; i < cp_spawnHolder.childCount; i++)
            {
                if (cp_spawnHolder.GetChild(i).gameObject.activeSelf)
                {
                    cp_SpawnPoints.Add(cp_spawnHolder.GetChild(i).GetComponent<SpawnEntity>());
                }
            }
        }

        if (team_RedHolder && team_RedHolder.childCount > 0)
        {
            team_RedSpawnPoints = new List<SpawnEntity>();
            for (int i = 0; i < team_RedHolder.childCount; i++)
            {
                if (team_RedHolder.GetChild(i).gameObject.activeSelf)
                {
                    team_RedSpawnPoints.Add(team_RedHolder.GetChild(i).GetComponent<SpawnEntity>());
                }
            }
        }

        if (team_BlueHolder && team_BlueHolder.childCount > 0)
        {
            team_BlueSpawnPoints = new List<SpawnEntity>();
            for (int i = 0; i < team_BlueHolder.childCount; i++)
            {
                if (team_BlueHolder.GetChild(i).gameObject.activeSelf)
                {
                    team_BlueSpawnPoints.Add(team_BlueHolder.GetChild(i).GetComponent<SpawnEntity>());
                }
            }
        }

        myView = GetComponent<PhotonView>();
    }

    public void GetSpawnPoint(RougeGameManager.GameMode gameMode, Action<SpawnInfo> methodToCall, Unbounded.Team team = Unbounded.Team.None)
    {
        // Game mode and team are not used here; the search always runs on the free list.
        GetRandomSpawnPoint_FFA(methodToCall);
    }

    public void GetSpawnPoint(RougeGameManager.GameMode gameMode, Action<int, int> methodToCall, int playerID, Unbounded.Team team = Unbounded.Team.None)
    {
        GetRandomSpawnPoint_FFA(methodToCall, playerID, team, gameMode);
    }

    public void GetLocalSpawnPoint(int playerID, RougeGameManager.GameMode gameMode, Action<int, int> methodToCall)
    {
        switch (gameMode)
        {
            case RougeGameManager.GameMode.FreeForAll:
                // The local search passes shouldReserve false, so a point tried here is never
                // reserved. FreeForAll and TeamDeathMatch both draw from the free list and
                // CapturePoint from the capture-point list. Any other mode starts nothing, so the
                // callback is never called.
                StartCoroutine(GetRandomSpawnPoint(free_SpawnPoints, methodToCall, playerID, NetworkSingleton<MatchNetworkManager>.GetInstance().OwnerPlayersTeam, false));
                break;
            case RougeGameManager.GameMode.TeamDeathMatch:
                StartCoroutine(GetRandomSpawnPoint(free_SpawnPoints, methodToCall, playerID, NetworkSingleton<MatchNetworkManager>.GetInstance().OwnerPlayersTeam, false));
                break;
            case RougeGameManager.GameMode.CapturePoint:
                StartCoroutine(GetRandomSpawnPoint(cp_SpawnPoints, methodToCall, playerID, NetworkSingleton<MatchNetworkManager>.GetInstance().OwnerPlayersTeam, false));
                break;
            default:
                break;
        }
    }

    public void GetRandomSpawnPoint_FFA(Action<SpawnInfo> methodToCall)
    {
        StartCoroutine(GetRandomSpawnPoint(free_SpawnPoints, methodToCall, Unbounded.Team.Free));
    }

    public void GetRandomSpawnPoint_FFA(Action<int, int> methodToCall, int playerID, Unbounded.Team playerTeam, RougeGameManager.GameMode gameMode = RougeGameManager.GameMode.FreeForAll)
    {
        switch (gameMode)
        {
            case RougeGameManager.GameMode.FreeForAll:
                StartCoroutine(GetRandomSpawnPoint(free_SpawnPoints, methodToCall, playerID, playerTeam));
                break;
            case RougeGameManager.GameMode.TeamDeathMatch:
                StartCoroutine(GetRandomSpawnPoint(free_SpawnPoints, methodToCall, playerID, playerTeam));
                break;
            case RougeGameManager.GameMode.CapturePoint:
                StartCoroutine(GetRandomSpawnPoint(cp_SpawnPoints, methodToCall, playerID, playerTeam));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs in three stages. First it makes as many random picks as there are points, with repeats
    /// possible, skipping reserved points. Then, after 0.1 seconds, it tries each point in order.
    /// If both stages find nothing, it forces a random point with GetSpawnPoint(true, Free). With a
    /// non-empty list the callback is called once.
    /// </summary>
    private IEnumerator GetRandomSpawnPoint(List<SpawnEntity> spawnEntities, Action<SpawnInfo> methodToCall, Unbounded.Team team = Unbounded.Team.Free)
    {
        SpawnInfo info = null;
        for (int i = 0; i < spawnEntities.Count; i++)
        {
            int tryIndex = UnityEngine.Random.Range(0, spawnEntities.Count);

            if (spawnEntities[tryIndex].isReserved)
            {
                continue;
            }

            // A null SpawnInfo means the point refused the spawn, so the search goes on.
            info = spawnEntities[tryIndex].GetSpawnPoint(false, team);

            if (info != null)
            {
                methodToCall(info);
                yield break;
            }
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < spawnEntities.Count; i++)
        {
            if (spawnEntities[i].isReserved)
            {
                continue;
            }

            info = spawnEntities[i].GetSpawnPoint(false, team);

            if (info != null)
            {
                methodToCall(info);
                yield break;
            }
        }

        methodToCall(spawnEntities[UnityEngine.Random.Range(0, spawnEntities.Count)].GetSpawnPoint(true, Unbounded.Team.Free));
    }

    /// <summary>
    /// Tries teammates first when the team is not Free and the spawnOnTeamMember setting is on,
    /// then random points, then an unchecked random index. The callback gets the player ID and
    /// either a point index or -100 for a teammate spawn.
    /// </summary>
    private IEnumerator GetRandomSpawnPoint(List<SpawnEntity> spawnEntities, Action<int, int> methodToCall, int playerID, Unbounded.Team team = Unbounded.Team.Free, bool shouldReserve = true)
    {
        if (team != Unbounded.Team.Free && Singleton<GameSettingsManager>.GetInstance().gameSettings.spawnOnTeamMember)
        {
            // Any team other than Blue uses the red players list.
            List<PhotonPlayer> _teamMates = team == Unbounded.Team.Blue ? NetworkSingleton<MatchNetworkManager>.GetInstance().GetPlayerInBlue : NetworkSingleton<MatchNetworkManager>.GetInstance().GetPlayerInRed;
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < _teamMates.Count; j++)
                {
                    NetworkPlayer _netPlayer = NetworkSingleton<MatchNetworkManager>.GetInstance().GetNetworkPlayer(_teamMates[j].ID);
                    if (_netPlayer == null || _netPlayer.isDead || !_netPlayer.hasInit)
                    {
                        continue;
                    }

                    Vector3 _spawnPosition = NetworkSingleton<MatchNetworkManager>.GetInstance().GetNetworkPlayer(_teamMates[j].ID).myTransform.position;
                    teamSpawnChecker.transform.position = _spawnPosition;

                    // The checker has just been moved onto the teammate, and canSpawn is asked
                    // only after the end of the frame. The three rounds over all teammates run 0.3
                    // seconds apart.
                    yield return new WaitForEndOfFrame();
                    bool _canSpawn = teamSpawnChecker.canSpawn();
                    if (_canSpawn)
                    {
                        Debug.Log("Spawning on player " + _netPlayer.myTransform.name);
                        // -100 tells the receiving GetSpawnPoint to use the checker's position
                        // instead of a list entry.
                        methodToCall(playerID, -100);
                        yield break;
                    }
                }

                yield return new WaitForSeconds(0.3f);
            }
        }
        else
        {
            Debug.Log("Cannot spawn on player");
        }

        for (int i = 0; i < 3; i++)
        {
            // Each round draws without replacement. With 4 points, the draws come from 4, then 3,
            // 2 and 1 remaining indices, so every point is tried once per round, in random order.
            List<int> indexPossibilities = new List<int>();
            for (int l = 0; l < spawnEntities.Count; l++)
            {
                indexPossibilities.Add(l);
            }

            for (int j = 0; j < spawnEntities.Count; j++)
            {
                int tryIndex = UnityEngine.Random.Range(0, indexPossibilities.Count);

                bool _canSpawn = spawnEntities[indexPossibilities[tryIndex]].canSpawn();
                if (_canSpawn)
                {
                    if (shouldReserve)
                    {
                        // A point is reserved only after a successful check and only when
                        // shouldReserve is true; ReleaseReservation ends the reservation later.
                        spawnEntities[indexPossibilities[tryIndex]].ReservedEntity(team);
                    }
                    methodToCall(playerID, indexPossibilities[tryIndex]);
                    yield break;
                }

                indexPossibilities.RemoveAt(tryIndex);
            }

            yield return new WaitForSeconds(0.1f);
        }

        // After three failed rounds, a random index is sent without checking or reserving the
        // point.
        methodToCall(playerID, UnityEngine.Random.Range(0, spawnEntities.Count));
    }

    public void GetRandomSpawnPoint_TDM(Unbounded.Team _team, Action<SpawnInfo> methodToCall)
    {
        switch (_team)
        {
            case Unbounded.Team.Red:
                // Red and Blue use their team holders' lists; any other team, Free included, uses
                // the free list.
                StartCoroutine(GetRandomSpawnPoint(team_RedSpawnPoints, methodToCall, Unbounded.Team.Red));
                break;
            case Unbounded.Team.Blue:
                StartCoroutine(GetRandomSpawnPoint(team_BlueSpawnPoints, methodToCall, Unbounded.Team.Blue));
                break;
            default:
                StartCoroutine(GetRandomSpawnPoint(free_SpawnPoints, methodToCall, Unbounded.Team.Free));
                break;
        }
    }

    public List<SpawnEntity> GetSpawnEntities(RougeGameManager.GameMode gameMode)
    {
        switch (gameMode)
        {
            case RougeGameManager.GameMode.FreeForAll:
                return free_SpawnPoints;
            case RougeGameManager.GameMode.TeamDeathMatch:
                return free_SpawnPoints;
            case RougeGameManager.GameMode.CapturePoint:
                return cp_SpawnPoints;
            default:
                return free_SpawnPoints;
        }
    }

    /// <summary>
    /// The team argument is not used; the free list is always returned.
    /// </summary>
    public List<SpawnEntity> GetRandomSpawnPoint(Unbounded.Team _team)
    {
        return free_SpawnPoints;
    }

    private void GetMaster()
    {
    }

    public void GetSpawnPointFromMaster()
    {

    }

    public void GetSpawnPoint(Action<SpawnInfo> methodToCall, RougeGameManager.GameMode gameMode)
    {
        Debug.Log(gameMode);
        usedLocal = false;
        spawnAction = methodToCall;
        // The local search reports through this lambda. It marks the result as local and hands the
        // index to the same method that receives the RPC from SendSpawnPoint.
        GetLocalSpawnPoint(PhotonNetwork.player.ID, gameMode, (_playerID, spawnEntityIndex) =>
        {
            usedLocal = true;
            GetSpawnPoint(spawnEntityIndex);
        });
    }

    [PunRPC]
    public void SetSpawnPoint(int playerID, byte _playersTeam)
    {
        NetworkPlayer _networkPlayer = NetworkSingleton<MatchNetworkManager>.GetInstance().GetNetworkPlayer(playerID);
        if (_networkPlayer == null)
        {
            return;
        }

        // Runs the reserving search for the requesting player, using the match's game mode and the
        // team sent as a byte; SendSpawnPoint then delivers the result.
        GetSpawnPoint(NetworkSingleton<MatchNetworkManager>.GetInstance().gameMode, SendSpawnPoint, playerID, (Unbounded.Team)_playersTeam);
    }

    public void SendSpawnPoint(int playerID, int spawnEntityIndex)
    {
        // Sends the index only to the player with that ID, where it reaches the RPC
        // GetSpawnPoint(int).
        myView.RPC("GetSpawnPoint", PhotonPlayer.Find(playerID), spawnEntityIndex);
    }

    [PunRPC]
    void GetSpawnPoint(int spawnEntityIndex)
    {
        List<SpawnEntity> _spawnEntities = null;
        // -100 skips the list check. Any other index must fall inside the game mode's list, or the
        // call returns without invoking the callback.
        if (spawnEntityIndex != -100)
        {
            _spawnEntities = GetSpawnEntities(NetworkSingleton<MatchNetworkManager>.GetInstance().gameMode);
            if (_spawnEntities == null || spawnEntityIndex < 0 || spawnEntityIndex >= _spawnEntities.Count)
            {
                return;
            }
        }

        SpawnInfo spawnInfo = spawnEntityIndex == -100 ? teamSpawnChecker.GetSpawnPoint() : _spawnEntities[spawnEntityIndex].GetSpawnPoint();
        spawnAction(spawnInfo);
        // The callback is used once and then cleared.
        spawnAction = null;

        reservedEntity = spawnEntityIndex;

        if (!usedLocal)
        {
            // Results from the reserving search are released after one second by sending the index
            // to the master client. For -100, ReleaseReservation rejects the negative index and
            // does nothing.
            Invoke("LocalReleaseReservation", 1f);
        }

        // Cancels any pending scheduled call of GetMaster.
        CancelInvoke("GetMaster");
    }

    void LocalReleaseReservation()
    {
        myView.RPC("ReleaseReservation", PhotonTargets.MasterClient, reservedEntity, (byte)NetworkSingleton<MatchNetworkManager>.GetInstance().OwnerPlayersTeam);
    }

    [PunRPC]
    void ReleaseReservation(int spawnEntityIndex, byte _team)
    {
        // Picks the list from this client's game mode, which must match the list the index came
        // from.
        List<SpawnEntity> _spawnEntities = GetSpawnEntities(NetworkSingleton<MatchNetworkManager>.GetInstance().gameMode);
        if (_spawnEntities == null || spawnEntityIndex < 0 || spawnEntityIndex >= _spawnEntities.Count)
        {
            return;
        }

        _spawnEntities[spawnEntityIndex].EndReservation();
    }

    public class SpawnInfo
    {
        public Vector3 position;
        public Vector3 forward;
        public SpawnInfo()
        {

        }
    }
}

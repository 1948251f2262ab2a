using System.Collections.Generic;
using UnityEngine;
using Unbounded;

/// <summary>
/// A spawn point. It is free to spawn on when no living player stands on it and no living enemy is close; the
/// master may reserve it for a player until that player has spawned.
/// </summary>
public class SpawnEntity : MonoBehaviour
{
    [Header("Clear area")]
    [Tooltip("No living player may stand this close to the point.")]
    public float clearRadius = 1.5f;
    [Tooltip("No living enemy may be this close to the point.")]
    public float enemyRadius = 10f;
    [Tooltip("Teammates do not block the point (the point placed on a teammate to spawn beside them).")]
    public bool ignoreTeamMates;

    public bool isReserved { get; private set; }

    public Team reservedTeam { get; private set; }

    /// <summary>
    /// Where to spawn and which way to face. Unless forced, null when the point is reserved or not clear; with no
    /// arguments (the point the master already chose and reserved for this player) it is forced.
    /// </summary>
    public SpawnManager.SpawnInfo GetSpawnPoint(bool force = true, Team team = Team.None)
    {
        if (!force && (isReserved || !canSpawn(team)))
        {
            return null;
        }

        var spawnInfo = new SpawnManager.SpawnInfo();
        spawnInfo.position = transform.position;
        spawnInfo.forward = transform.forward;
        return spawnInfo;
    }

    /// <summary>
    /// The spot is clear for the local player's team.
    /// </summary>
    public bool canSpawn()
    {
        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        return canSpawn(matchManager != null ? matchManager.OwnerPlayersTeam : Team.None);
    }

    bool canSpawn(Team team)
    {
        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        if (matchManager == null)
        {
            return true;
        }

        List<PhotonPlayer> players = matchManager.GetPlayerList;
        for (int i = 0; i < players.Count; i++)
        {
            NetworkPlayer networkPlayer = matchManager.GetNetworkPlayer(players[i].ID);
            if (networkPlayer == null || !networkPlayer.hasInit || networkPlayer.isDead)
            {
                continue;
            }

            bool teamMate = team != Team.None && team != Team.Free && networkPlayer.myTeam == team;
            float distance = Vector3.Distance(transform.position, networkPlayer.myTransform.position);

            if (distance < clearRadius && !(ignoreTeamMates && teamMate))
            {
                return false;
            }
            if (distance < enemyRadius && !teamMate && !networkPlayer.isLocal)
            {
                return false;
            }
        }
        return true;
    }

    public void ReservedEntity(Team team)
    {
        isReserved = true;
        reservedTeam = team;
    }

    public void EndReservation()
    {
        isReserved = false;
        reservedTeam = Team.None;
    }
}

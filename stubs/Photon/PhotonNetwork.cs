// Stand-in for Photon PUN classic: PhotonNetwork, answered by StandIn.PhotonCloud on a later frame.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using StandIn;
using UnityEngine;

public static partial class PhotonNetwork
{
    public const int MAX_VIEW_IDS = 1000;

    public static ServerSettings PhotonServerSettings
    {
        get { return PhotonCloud.serverSettings; }
    }

    public static AuthenticationValues AuthValues
    {
        set { PhotonCloud.authValues = value; }
    }

    // The game always asks for the lobby, and the stand-in cloud always joins it.
    public static bool autoJoinLobby
    {
        set { }
    }

    public static bool offlineMode
    {
        get { return PhotonCloud.offlineMode; }
        set { PhotonCloud.SetOfflineMode(value); }
    }

    public static bool isMessageQueueRunning
    {
        get { return PhotonCloud.messageQueueRunning; }
        set { PhotonCloud.SetMessageQueueRunning(value); }
    }

    public static bool UseRpcMonoBehaviourCache
    {
        set { PhotonCloud.useRpcMonoBehaviourCache = value; }
    }

    public static int sendRate
    {
        // Only PUN's clamp is kept: a sendRateOnSerialize of 30 followed by sendRate 10 lowers it
        // to 10, but the send interval itself is not stored, unlike PUN.
        set
        {
            if (value < PhotonCloud.sendRateOnSerialize)
            {
                PhotonCloud.sendRateOnSerialize = value;
            }
        }
    }

    public static int sendRateOnSerialize
    {
        get { return PhotonCloud.sendRateOnSerialize; }
        set { PhotonCloud.sendRateOnSerialize = value; }
    }

    public static void CacheSendMonoMessageTargets(Type type)
    {
        PhotonCloud.sendMonoMessageTargets = PhotonCloud.FindGameObjectsWithComponent(type);
    }

    public static bool connected
    {
        get
        {
            if (offlineMode)
            {
                return true;
            }
            ClientState state = PhotonCloud.state;
            return state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joining
                || state == ClientState.Joined || state == ClientState.Leaving;
        }
    }

    public static bool connectedAndReady
    {
        get
        {
            if (offlineMode)
            {
                return true;
            }
            ClientState state = PhotonCloud.state;
            return state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined;
        }
    }

    public static ClientState connectionStateDetailed
    {
        get
        {
            if (offlineMode)
            {
                return PhotonCloud.currentRoom != null ? ClientState.Joined : ClientState.ConnectedToMaster;
            }
            return PhotonCloud.state;
        }
    }

    public static CloudRegionCode CloudRegion
    {
        get { return connected && !offlineMode ? PhotonCloud.cloudRegion : CloudRegionCode.none; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        return PhotonCloud.Connect(gameVersion, PhotonServerSettings.PreferredRegion);
    }

    public static bool ConnectToBestCloudServer(string gameVersion)
    {
        // No regions are pinged: the preferred region from the server settings is used, just as
        // ConnectUsingSettings does.
        return PhotonCloud.Connect(gameVersion, PhotonServerSettings.PreferredRegion);
    }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        return PhotonCloud.Connect(gameVersion, region);
    }

    public static void Disconnect()
    {
        PhotonCloud.Disconnect();
    }

    public static PhotonPlayer player
    {
        get { return PhotonCloud.localPlayer; }
    }

    public static string playerName
    {
        set { player.NickName = value; }
    }

    public static PhotonPlayer[] playerList
    {
        get
        {
            Room current = PhotonCloud.currentRoom;
            if (current == null)
            {
                return new PhotonPlayer[] { player };
            }
            PhotonPlayer[] list = new PhotonPlayer[current.players.Count];
            current.players.Values.CopyTo(list, 0);
            return list;
        }
    }

    public static PhotonPlayer masterClient
    {
        get
        {
            if (offlineMode)
            {
                return player;
            }
            Room current = PhotonCloud.currentRoom;
            if (current == null)
            {
                return null;
            }
            PhotonPlayer master;
            current.players.TryGetValue(current.masterClientId, out master);
            return master;
        }
    }

    public static bool isMasterClient
    {
        get { return offlineMode || masterClient == player; }
    }

    public static Room room
    {
        get { return PhotonCloud.currentRoom; }
    }

    public static RoomInfo[] GetRoomList()
    {
        return PhotonCloud.GetRoomList();
    }

    public static bool JoinRoom(string roomName)
    {
        return PhotonCloud.JoinRoom(roomName);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // The typed lobby is ignored, so every room here sits in one lobby.
        return PhotonCloud.JoinOrCreateRoom(roomName, roomOptions);
    }

    // The game asks for any room size (0) and fills rooms in order (FillRoom).
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
    {
        return PhotonCloud.JoinRandomRoom(expectedCustomRoomProperties);
    }

    public static bool LeaveRoom(bool becomeInactive)
    {
        // becomeInactive is ignored; the player always leaves outright instead of staying as an
        // inactive member.
        return PhotonCloud.LeaveRoom();
    }

    // The server clock is Time.time, in millisecond steps.
    public static double time
    {
        get { return Math.Floor(Time.time * 1000.0) / 1000.0; }
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!connected || room == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate(" + prefabName + ") needs a room.");
            return null;
        }
        // The group argument is dropped; PUN tags the instantiation with it for interest groups.
        return PhotonCloud.InstantiateOwned(player, prefabName, position, rotation);
    }

    public static void Destroy(GameObject targetGo)
    {
        PhotonCloud.NetworkDestroy(targetGo);
    }

    public static List<FriendInfo> Friends
    {
        get { return PhotonCloud.friends; }
    }

    public static bool FindFriends(string[] friendsToFind)
    {
        return PhotonCloud.FindFriends(friendsToFind);
    }
}

// Stand-in for the Photon cloud: the in-process servers, plus the host's controls (namespace StandIn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace StandIn
{
    public partial class SentRpc
    {
        public int ViewId;
        public string Method;
        public PhotonTargets? Target;
        public PhotonPlayer TargetPlayer;
        public object[] Args;

        public override string ToString()
        {
            return string.Format("RPC {0} on view {1} to {2} ({3} args)", Method, ViewId, TargetPlayer != null ? TargetPlayer.ToString() : Target.ToString(), Args.Length);
        }
    }

    public static partial class PhotonCloud
    {
        internal static ServerSettings serverSettings;
        internal static AuthenticationValues authValues;
        internal static bool autoJoinLobby;
        internal static bool offlineMode;
        internal static bool messageQueueRunning;
        internal static bool useRpcMonoBehaviourCache;
        internal static int sendRate;
        internal static int sendRateOnSerialize;
        internal static HashSet<GameObject> sendMonoMessageTargets;
        internal static Type sendMonoMessageTargetType;
        internal static ClientState state;
        internal static bool insideLobby;
        internal static CloudRegionCode cloudRegion;
        internal static PhotonPlayer localPlayer;
        internal static Room currentRoom;
        internal static List<FriendInfo> friends;

        private static List<Room> rooms;
        private static HashSet<string> onlineUsers;
        private static bool fetchingFriends;
        private static bool unreachable;
        private static List<Action> heldMessages;
        private static int connectionEpoch;
        private static Dictionary<int, PhotonView> views;
        private static Dictionary<int, int> lastViewSubId;
        private static HashSet<GameObject> instantiated;
        private static Dictionary<PhotonView, MonoBehaviour[]> rpcMonoBehaviours;

        static PhotonCloud()
        {
            Reset();
            Engine.OnReset += Reset;
        }

        public static List<SentRpc> SentRpcs { get; private set; }

        public static void Reset()
        {
            connectionEpoch++;
            serverSettings = new ServerSettings();
            authValues = null;
            autoJoinLobby = true;
            offlineMode = false;
            messageQueueRunning = true;
            useRpcMonoBehaviourCache = false;
            sendRate = 20;
            sendRateOnSerialize = 10;
            sendMonoMessageTargets = null;
            sendMonoMessageTargetType = typeof(MonoBehaviour);
            state = ClientState.PeerCreated;
            insideLobby = false;
            cloudRegion = CloudRegionCode.none;
            localPlayer = new PhotonPlayer(true, -1, string.Empty);
            currentRoom = null;
            friends = null;
            rooms = new List<Room>();
            onlineUsers = new HashSet<string>();
            fetchingFriends = false;
            unreachable = false;
            heldMessages = new List<Action>();
            views = new Dictionary<int, PhotonView>();
            lastViewSubId = new Dictionary<int, int>();
            instantiated = new HashSet<GameObject>();
            rpcMonoBehaviours = new Dictionary<PhotonView, MonoBehaviour[]>();
            SentRpcs = new List<SentRpc>();
        }

        // True: connecting fails and a connection that is up drops.
        public static bool Offline
        {
            get { return unreachable; }
            set
            {
                unreachable = value;
                if (!value || offlineMode || state == ClientState.PeerCreated || state == ClientState.Disconnected || state == ClientState.Disconnecting)
                {
                    return;
                }
                bool initialConnect = state == ClientState.ConnectingToNameServer;
                bool wasInLobby = insideLobby;
                state = ClientState.Disconnecting;
                connectionEpoch++;
                Deliver(() =>
                {
                    DropConnection();
                    if (wasInLobby)
                    {
                        SendMonoMessage("OnLeftLobby");
                    }
                    SendMonoMessage(initialConnect ? "OnFailedToConnectToPhoton" : "OnConnectionFail", DisconnectCause.DisconnectByClientTimeout);
                    SendMonoMessage("OnDisconnectedFromPhoton");
                });
            }
        }

        // Another player joins a room (the current one when none is named).
        public static PhotonPlayer AddRemotePlayer(string nickName, string userId = null, Hashtable props = null, Room room = null)
        {
            Room target = room ?? currentRoom;
            if (target == null)
            {
                throw new InvalidOperationException("PhotonCloud.AddRemotePlayer: the local client is in no room and no room was named.");
            }
            PhotonPlayer newPlayer = new PhotonPlayer(false, target.nextActorNr++, nickName);
            newPlayer.UserId = userId;
            if (props != null)
            {
                Merge(newPlayer.CustomProperties, StripToStringKeys(props));
            }
            target.AddPlayer(newPlayer);
            if (target.masterClientId == 0)
            {
                target.masterClientId = newPlayer.ID;
            }
            if (target == currentRoom)
            {
                Deliver(() => SendMonoMessage("OnPhotonPlayerConnected", newPlayer));
            }
            return newPlayer;
        }

        // Another player leaves its room: its objects go, the master client moves on.
        public static void RemoveRemotePlayer(PhotonPlayer player)
        {
            Room room = player.room;
            if (room == null || player.IsLocal)
            {
                return;
            }
            room.RemovePlayer(player);
            PhotonPlayer newMaster = null;
            if (room.masterClientId == player.ID)
            {
                room.masterClientId = LowestActor(room);
                room.players.TryGetValue(room.masterClientId, out newMaster);
            }
            if (room.players.Count == 0)
            {
                RemoveRoom(room);
                return;
            }
            if (room == currentRoom)
            {
                if (room.autoCleanUp)
                {
                    DestroyPlayerObjects(player.ID);
                }
                Deliver(() =>
                {
                    if (newMaster != null)
                    {
                        SendMonoMessage("OnMasterClientSwitched", newMaster);
                    }
                    SendMonoMessage("OnPhotonPlayerDisconnected", player);
                });
            }
        }

        public static void SetPlayerProperties(PhotonPlayer player, Hashtable props)
        {
            SetPlayerCustomProperties(player, props, null);
        }

        // room null: the current room.
        public static void SetRoomProperties(Room room, Hashtable props)
        {
            SetRoomCustomProperties(room ?? currentRoom, props, null);
        }

        public static void MakeRemoteMaster(PhotonPlayer player)
        {
            Room room = player.room;
            if (room == null)
            {
                return;
            }
            room.masterClientId = player.ID;
            if (room == currentRoom)
            {
                Deliver(() => SendMonoMessage("OnMasterClientSwitched", player));
            }
        }

        // Another player's PhotonNetwork.Instantiate arriving here.
        public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data = null)
        {
            return InstantiateOwned(owner, prefabName, position, rotation, 0, data);
        }

        // Another player's RPC arriving here.
        public static void SendRpcFrom(PhotonPlayer sender, PhotonView view, string methodName, params object[] args)
        {
            if (!messageQueueRunning)
            {
                heldMessages.Add(() => SendRpcFrom(sender, view, methodName, args));
                return;
            }
            if (view)
            {
                ExecuteRpc(view, methodName, args, sender);
            }
        }

        public static void SendRpcFrom(PhotonPlayer sender, int viewID, string methodName, params object[] args)
        {
            PhotonView view = FindView(viewID);
            if (view == null)
            {
                throw new ArgumentException("PhotonCloud.SendRpcFrom: no PhotonView with id " + viewID);
            }
            SendRpcFrom(sender, view, methodName, args);
        }

        // A room made by other players; the first name is its master.
        public static Room CreateRemoteRoom(string name, RoomOptions options, params string[] playerNickNames)
        {
            Room room = new Room(name, options);
            rooms.Add(room);
            foreach (string nickName in playerNickNames)
            {
                AddRemotePlayer(nickName, null, null, room);
            }
            if (insideLobby)
            {
                Deliver(() => SendMonoMessage("OnReceivedRoomListUpdate"));
            }
            return room;
        }

        public static Room CreateRemoteRoom(string name, Hashtable props, int maxPlayers, params string[] playerNickNames)
        {
            RoomOptions options = new RoomOptions();
            options.MaxPlayers = (byte)maxPlayers;
            options.CustomRoomProperties = props;
            List<string> listed = new List<string>();
            if (props != null)
            {
                foreach (object key in props.Keys)
                {
                    if (key is string)
                    {
                        listed.Add((string)key);
                    }
                }
            }
            options.CustomRoomPropertiesForLobby = listed.ToArray();
            return CreateRemoteRoom(name, options, playerNickNames);
        }

        // A user online outside any room (for FindFriends).
        public static void SetOnline(string userId, bool online)
        {
            if (online)
            {
                onlineUsers.Add(userId);
            }
            else
            {
                onlineUsers.Remove(userId);
            }
        }

        internal static void Deliver(Action action)
        {
            int epoch = connectionEpoch;
            Engine.Post(() => RunDelivered(epoch, action));
        }

        private static void RunDelivered(int epoch, Action action)
        {
            if (epoch != connectionEpoch)
            {
                return;
            }
            if (!messageQueueRunning)
            {
                heldMessages.Add(() => RunDelivered(epoch, action));
                return;
            }
            action();
        }

        internal static void SetMessageQueueRunning(bool value)
        {
            messageQueueRunning = value;
            if (value && heldMessages.Count > 0)
            {
                List<Action> held = heldMessages;
                heldMessages = new List<Action>();
                Engine.Post(() =>
                {
                    foreach (Action action in held)
                    {
                        action();
                    }
                });
            }
        }

        internal static void SendMonoMessage(string methodName)
        {
            SendMonoMessage(methodName, null);
        }

        internal static void SendMonoMessage(string methodName, object parameter)
        {
            HashSet<GameObject> targets = sendMonoMessageTargets ?? FindGameObjectsWithComponent(sendMonoMessageTargetType);
            foreach (GameObject go in new List<GameObject>(targets))
            {
                if (go)
                {
                    go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        internal static HashSet<GameObject> FindGameObjectsWithComponent(Type type)
        {
            HashSet<GameObject> found = new HashSet<GameObject>();
            foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(type))
            {
                Component component = obj as Component;
                if (component != null)
                {
                    found.Add(component.gameObject);
                }
            }
            return found;
        }

        internal static bool Connect(string gameVersion, CloudRegionCode region)
        {
            if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
            {
                Debug.LogWarning("Connect() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
                return false;
            }
            if (offlineMode)
            {
                Debug.LogWarning("Connect() disabled the offline mode. No longer offline.");
                SetOfflineMode(false);
            }
            state = ClientState.ConnectingToNameServer;
            Deliver(() =>
            {
                if (unreachable)
                {
                    state = ClientState.PeerCreated;
                    SendMonoMessage("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                    SendMonoMessage("OnDisconnectedFromPhoton");
                    return;
                }
                cloudRegion = region;
                localPlayer.UserId = authValues != null && !string.IsNullOrEmpty(authValues.UserId) ? authValues.UserId : Guid.NewGuid().ToString();
                state = ClientState.ConnectedToMaster;
                SendMonoMessage("OnConnectedToPhoton");
                ArriveOnMaster();
            });
            return true;
        }

        private static void ArriveOnMaster()
        {
            if (autoJoinLobby)
            {
                state = ClientState.JoinedLobby;
                insideLobby = true;
                SendMonoMessage("OnJoinedLobby");
                SendMonoMessage("OnReceivedRoomListUpdate");
            }
            else
            {
                state = ClientState.ConnectedToMaster;
                SendMonoMessage("OnConnectedToMaster");
            }
        }

        internal static void Disconnect()
        {
            if (offlineMode)
            {
                ClearOfflineRoom();
                offlineMode = false;
                localPlayer.ChangeLocalID(-1);
                state = ClientState.PeerCreated;
                connectionEpoch++;
                Deliver(() => SendMonoMessage("OnDisconnectedFromPhoton"));
                return;
            }
            if (state == ClientState.PeerCreated || state == ClientState.Disconnected || state == ClientState.Disconnecting)
            {
                return;
            }
            bool wasInLobby = insideLobby;
            state = ClientState.Disconnecting;
            connectionEpoch++;
            Deliver(() =>
            {
                DropConnection();
                if (wasInLobby)
                {
                    SendMonoMessage("OnLeftLobby");
                }
                SendMonoMessage("OnDisconnectedFromPhoton");
            });
        }

        private static void DropConnection()
        {
            if (currentRoom != null)
            {
                LeaveCloudRoom();
            }
            insideLobby = false;
            fetchingFriends = false;
            cloudRegion = CloudRegionCode.none;
            state = ClientState.PeerCreated;
        }

        internal static void SetOfflineMode(bool value)
        {
            if (value == offlineMode)
            {
                return;
            }
            if (value && PhotonNetwork.connected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            ClearOfflineRoom();
            offlineMode = value;
            localPlayer.ChangeLocalID(-1);
            connectionEpoch++;
            state = ClientState.PeerCreated;
            if (value)
            {
                Deliver(() => SendMonoMessage("OnConnectedToMaster"));
            }
        }

        private static bool CanUseMaster(string operation)
        {
            if (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby)
            {
                return true;
            }
            Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }

        private static bool EnterOfflineRoom(string roomName, RoomOptions options, string operation)
        {
            if (currentRoom != null)
            {
                Debug.LogError(operation + " failed. In offline mode you still have to leave a room to enter another.");
                return false;
            }
            Room room = new Room(roomName, options);
            localPlayer.ChangeLocalID(1);
            room.nextActorNr = 2;
            room.AddPlayer(localPlayer);
            room.masterClientId = 1;
            currentRoom = room;
            Deliver(() =>
            {
                SendMonoMessage("OnCreatedRoom");
                SendMonoMessage("OnJoinedRoom");
            });
            return true;
        }

        private static void ClearOfflineRoom()
        {
            if (currentRoom != null)
            {
                currentRoom.RemovePlayer(localPlayer);
                currentRoom = null;
            }
        }

        internal static bool JoinRoom(string roomName)
        {
            if (offlineMode)
            {
                return EnterOfflineRoom(roomName, null, "JoinRoom");
            }
            if (!CanUseMaster("JoinRoom"))
            {
                return false;
            }
            if (string.IsNullOrEmpty(roomName))
            {
                Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
                return false;
            }
            StartJoining(() => JoinExisting(FindRoom(roomName)));
            return true;
        }

        internal static bool JoinOrCreateRoom(string roomName, RoomOptions options)
        {
            if (offlineMode)
            {
                return EnterOfflineRoom(roomName, options, "JoinOrCreateRoom");
            }
            if (!CanUseMaster("JoinOrCreateRoom"))
            {
                return false;
            }
            if (string.IsNullOrEmpty(roomName))
            {
                Debug.LogError("JoinOrCreateRoom failed. A roomname is required. If you don't know one, how will you join?");
                return false;
            }
            StartJoining(() =>
            {
                Room room = FindRoom(roomName);
                if (room == null)
                {
                    EnterCloudRoom(NewCloudRoom(roomName, options), true);
                }
                else
                {
                    JoinExisting(room);
                }
            });
            return true;
        }

        internal static bool JoinRandomRoom(Hashtable expectedProperties, byte expectedMaxPlayers, MatchmakingMode mode)
        {
            if (offlineMode)
            {
                return EnterOfflineRoom("offline room", null, "JoinRandomRoom");
            }
            if (!CanUseMaster("JoinRandomRoom"))
            {
                return false;
            }
            Hashtable expected = expectedProperties == null ? new Hashtable() : StripToStringKeys(expectedProperties);
            StartJoining(() =>
            {
                List<Room> matches = rooms.FindAll(r => MatchesRandom(r, expected, expectedMaxPlayers));
                if (matches.Count == 0)
                {
                    FailJoining("OnPhotonRandomJoinFailed", 32760, "No match found");
                    return;
                }
                Room chosen = mode == MatchmakingMode.RandomMatching ? matches[UnityEngine.Random.Range(0, matches.Count)] : matches[0];
                EnterCloudRoom(chosen, false);
            });
            return true;
        }

        private static bool MatchesRandom(Room room, Hashtable expected, byte expectedMaxPlayers)
        {
            if (!room.IsOpen || !room.IsVisible || IsFull(room) || room.players.Count == 0)
            {
                return false;
            }
            if (expectedMaxPlayers != 0 && room.MaxPlayers != expectedMaxPlayers)
            {
                return false;
            }
            foreach (KeyValuePair<object, object> entry in expected)
            {
                if (Array.IndexOf(room.PropertiesListedInLobby, (string)entry.Key) < 0 || !Equals(room.CustomProperties[entry.Key], entry.Value))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsFull(Room room)
        {
            return room.MaxPlayers > 0 && room.players.Count >= room.MaxPlayers;
        }

        private static void JoinExisting(Room room)
        {
            if (room == null)
            {
                FailJoining("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
            }
            else if (!room.IsOpen)
            {
                FailJoining("OnPhotonJoinRoomFailed", 32764, "Game closed");
            }
            else if (IsFull(room))
            {
                FailJoining("OnPhotonJoinRoomFailed", 32765, "Game full");
            }
            else
            {
                EnterCloudRoom(room, false);
            }
        }

        private static void StartJoining(Action answer)
        {
            state = ClientState.Joining;
            Deliver(answer);
        }

        private static void FailJoining(string callback, short code, string message)
        {
            state = insideLobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
            SendMonoMessage(callback, new object[] { code, message });
        }

        private static Room NewCloudRoom(string name, RoomOptions options)
        {
            Room room = new Room(name, options);
            rooms.Add(room);
            return room;
        }

        private static void EnterCloudRoom(Room room, bool created)
        {
            bool wasInLobby = insideLobby;
            insideLobby = false;
            localPlayer.ChangeLocalID(room.nextActorNr++);
            room.AddPlayer(localPlayer);
            if (created || room.masterClientId == 0)
            {
                room.masterClientId = localPlayer.ID;
            }
            currentRoom = room;
            state = ClientState.Joined;
            if (wasInLobby)
            {
                SendMonoMessage("OnLeftLobby");
            }
            if (created)
            {
                SendMonoMessage("OnCreatedRoom");
            }
            SendMonoMessage("OnJoinedRoom");
        }

        internal static bool LeaveRoom()
        {
            if (offlineMode)
            {
                ClearOfflineRoom();
                Deliver(() => SendMonoMessage("OnLeftRoom"));
                return true;
            }
            if (currentRoom == null || state != ClientState.Joined)
            {
                Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + PhotonNetwork.connectionStateDetailed);
                return false;
            }
            state = ClientState.Leaving;
            Deliver(() =>
            {
                LeaveCloudRoom();
                state = ClientState.ConnectedToMaster;
                SendMonoMessage("OnLeftRoom");
                ArriveOnMaster();
            });
            return true;
        }

        private static void LeaveCloudRoom()
        {
            Room room = currentRoom;
            foreach (GameObject go in new List<GameObject>(instantiated))
            {
                DestroyLocally(go);
            }
            instantiated.Clear();
            room.RemovePlayer(localPlayer);
            if (room.masterClientId == localPlayer.ID)
            {
                room.masterClientId = LowestActor(room);
            }
            if (room.players.Count == 0)
            {
                rooms.Remove(room);
            }
            currentRoom = null;
            localPlayer.ChangeLocalID(-1);
        }

        private static void RemoveRoom(Room room)
        {
            rooms.Remove(room);
            if (insideLobby)
            {
                Deliver(() => SendMonoMessage("OnReceivedRoomListUpdate"));
            }
        }

        private static int LowestActor(Room room)
        {
            foreach (int id in room.players.Keys)
            {
                return id;
            }
            return 0;
        }

        private static Room FindRoom(string name)
        {
            return rooms.Find(r => r.Name == name);
        }

        internal static RoomInfo[] GetRoomList()
        {
            if (offlineMode || !insideLobby)
            {
                return new RoomInfo[0];
            }
            List<RoomInfo> listed = new List<RoomInfo>();
            foreach (Room room in rooms)
            {
                if (room.IsVisible && room.players.Count > 0)
                {
                    listed.Add(room.LobbyInfo());
                }
            }
            return listed.ToArray();
        }

        internal static PhotonPlayer FindPlayer(int id)
        {
            if (currentRoom == null)
            {
                return localPlayer.ID == id ? localPlayer : null;
            }
            PhotonPlayer found;
            currentRoom.players.TryGetValue(id, out found);
            return found;
        }

        internal static void SetPlayerCustomProperties(PhotonPlayer player, Hashtable propertiesToSet, Hashtable expectedValues)
        {
            if (propertiesToSet == null || propertiesToSet.Count == 0)
            {
                return;
            }
            Hashtable changed = StripToStringKeys(propertiesToSet);
            if (!HasValues(player.CustomProperties, expectedValues))
            {
                return;
            }
            Merge(player.CustomProperties, changed);
            if (player.IsLocal || (currentRoom != null && player.room == currentRoom))
            {
                Deliver(() => SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { player, changed }));
            }
        }

        internal static void SetRoomCustomProperties(Room room, Hashtable propertiesToSet, Hashtable expectedValues)
        {
            if (room == null || propertiesToSet == null || propertiesToSet.Count == 0)
            {
                return;
            }
            Hashtable changed = StripToStringKeys(propertiesToSet);
            if (!HasValues(room.CustomProperties, expectedValues))
            {
                return;
            }
            Merge(room.CustomProperties, changed);
            if (room == currentRoom)
            {
                Deliver(() => SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", changed));
            }
        }

        // Photon keeps only string keys of custom properties.
        internal static Hashtable StripToStringKeys(Hashtable original)
        {
            Hashtable stripped = new Hashtable();
            foreach (KeyValuePair<object, object> entry in original)
            {
                if (entry.Key is string)
                {
                    stripped[entry.Key] = entry.Value;
                }
            }
            return stripped;
        }

        internal static void Merge(Hashtable target, Hashtable addHash)
        {
            foreach (KeyValuePair<object, object> entry in addHash)
            {
                if (entry.Value == null)
                {
                    target.Remove(entry.Key);
                }
                else
                {
                    target[entry.Key] = entry.Value;
                }
            }
        }

        private static bool HasValues(Hashtable current, Hashtable expectedValues)
        {
            if (expectedValues == null)
            {
                return true;
            }
            foreach (KeyValuePair<object, object> entry in expectedValues)
            {
                if (!Equals(current[entry.Key], entry.Value))
                {
                    return false;
                }
            }
            return true;
        }

        internal static bool FindFriends(string[] friendsToFind)
        {
            if (offlineMode || friendsToFind == null || friendsToFind.Length == 0 || fetchingFriends)
            {
                return false;
            }
            if (state != ClientState.ConnectedToMaster && state != ClientState.JoinedLobby)
            {
                Debug.LogWarning("FindFriends failed. It can only be called on the Master Server (in the lobby or connected to master), not in a room. State: " + state);
                return false;
            }
            fetchingFriends = true;
            string[] userIds = (string[])friendsToFind.Clone();
            Deliver(() =>
            {
                fetchingFriends = false;
                List<FriendInfo> found = new List<FriendInfo>();
                foreach (string userId in userIds)
                {
                    FriendInfo info = new FriendInfo();
                    info.UserId = userId;
                    info.Room = RoomOfUser(userId);
                    info.IsOnline = info.Room.Length > 0 || onlineUsers.Contains(userId) || (userId == localPlayer.UserId && PhotonNetwork.connected);
                    found.Add(info);
                }
                friends = found;
                SendMonoMessage("OnUpdatedFriendList");
            });
            return true;
        }

        private static string RoomOfUser(string userId)
        {
            foreach (Room room in rooms)
            {
                foreach (PhotonPlayer p in room.players.Values)
                {
                    if (p.UserId == userId)
                    {
                        return room.Name;
                    }
                }
            }
            return string.Empty;
        }

        internal static void RegisterView(PhotonView view)
        {
            PhotonView listed;
            if (views.TryGetValue(view.viewID, out listed) && listed != view && listed)
            {
                Debug.LogError(string.Format("PhotonView ID duplicate found: {0}. New: {1} old: {2}.", view.viewID, view, listed));
            }
            views[view.viewID] = view;
        }

        internal static void UnregisterView(PhotonView view)
        {
            PhotonView listed;
            if (views.TryGetValue(view.viewID, out listed) && ReferenceEquals(listed, view))
            {
                views.Remove(view.viewID);
            }
            rpcMonoBehaviours.Remove(view);
        }

        internal static PhotonView FindView(int viewID)
        {
            PhotonView view;
            if (views.TryGetValue(viewID, out view) && view)
            {
                return view;
            }
            return null;
        }

        internal static int AllocateSceneViewId()
        {
            for (int id = 1; id < PhotonNetwork.MAX_VIEW_IDS; id++)
            {
                if (FindView(id) == null)
                {
                    return id;
                }
            }
            throw new InvalidOperationException("AllocateSceneViewId() failed. All scene view ids are in use.");
        }

        private static int AllocateViewId(int ownerId)
        {
            int subId;
            lastViewSubId.TryGetValue(ownerId, out subId);
            for (int i = 1; i < PhotonNetwork.MAX_VIEW_IDS; i++)
            {
                subId = (subId + 1) % PhotonNetwork.MAX_VIEW_IDS;
                if (subId == 0)
                {
                    continue;
                }
                int viewId = ownerId * PhotonNetwork.MAX_VIEW_IDS + subId;
                if (FindView(viewId) == null)
                {
                    lastViewSubId[ownerId] = subId;
                    return viewId;
                }
            }
            throw new InvalidOperationException("AllocateViewID() failed. User " + ownerId + " is out of view ids.");
        }

        // The clone's PhotonViews are numbered before it wakes.
        internal static GameObject InstantiateOwned(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
        {
            GameObject prefab = Resources.Load(prefabName) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
                return null;
            }
            if (prefab.GetComponent<PhotonView>() == null)
            {
                Debug.LogError("Failed to Instantiate prefab:" + prefabName + ". Prefab must have a PhotonView component.");
                return null;
            }
            PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
            int[] ids = new int[prefabViews.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = AllocateViewId(owner.ID);
            }
            GameObject go;
            try
            {
                for (int i = 0; i < prefabViews.Length; i++)
                {
                    PrepareView(prefabViews[i], ids[i], group, data);
                }
                go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            }
            finally
            {
                foreach (PhotonView prefabView in prefabViews)
                {
                    PrepareView(prefabView, 0, 0, null);
                    prefabView.isRuntimeInstantiated = false;
                }
            }
            PhotonView[] cloneViews = go.GetComponentsInChildren<PhotonView>(true);
            for (int i = 0; i < cloneViews.Length && i < ids.Length; i++)
            {
                if (cloneViews[i].viewID != ids[i])
                {
                    PrepareView(cloneViews[i], ids[i], group, data);
                }
            }
            instantiated.Add(go);
            go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(owner, PhotonNetwork.time, cloneViews[0]), SendMessageOptions.DontRequireReceiver);
            return go;
        }

        private static void PrepareView(PhotonView view, int viewId, byte group, object[] data)
        {
            view.viewID = viewId;
            view.group = group;
            view.instantiationData = data;
            view.isRuntimeInstantiated = viewId != 0;
        }

        internal static void NetworkDestroy(GameObject go)
        {
            if (go == null)
            {
                Debug.LogError("Failed to 'network-remove' GameObject because it's null.");
                return;
            }
            PhotonView[] goViews = go.GetComponentsInChildren<PhotonView>(true);
            if (goViews.Length == 0)
            {
                Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + go);
                return;
            }
            if (currentRoom != null)
            {
                if (!goViews[0].isMine)
                {
                    Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + goViews[0]);
                    return;
                }
                if (!goViews[0].isRuntimeInstantiated)
                {
                    Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + goViews[0] + ". Not Destroying GameObject or PhotonViews!");
                    return;
                }
            }
            DestroyLocally(go);
        }

        private static void DestroyLocally(GameObject go)
        {
            instantiated.Remove(go);
            if (!go)
            {
                return;
            }
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            {
                UnregisterView(view);
            }
            UnityEngine.Object.Destroy(go);
        }

        private static void DestroyPlayerObjects(int actorId)
        {
            List<GameObject> owned = new List<GameObject>();
            foreach (PhotonView view in views.Values)
            {
                if (view && view.CreatorActorNr == actorId && !owned.Contains(view.gameObject))
                {
                    owned.Add(view.gameObject);
                }
            }
            foreach (GameObject go in owned)
            {
                DestroyLocally(go);
            }
        }

        internal static void Rpc(PhotonView view, string methodName, PhotonTargets? target, PhotonPlayer targetPlayer, object[] args)
        {
            if (args == null)
            {
                args = new object[0];
            }
            if (!PhotonNetwork.connected)
            {
                Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
                return;
            }
            if (currentRoom == null)
            {
                Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
                return;
            }
            if (targetPlayer != null)
            {
                if (targetPlayer == localPlayer)
                {
                    ExecuteRpc(view, methodName, args, localPlayer);
                }
                else if (!offlineMode)
                {
                    Record(view, methodName, null, targetPlayer, args);
                }
                return;
            }
            switch (target.Value)
            {
                case PhotonTargets.All:
                case PhotonTargets.AllBuffered:
                    if (!offlineMode)
                    {
                        Record(view, methodName, target, null, args);
                    }
                    ExecuteRpc(view, methodName, args, localPlayer);
                    break;
                case PhotonTargets.Others:
                case PhotonTargets.OthersBuffered:
                    if (!offlineMode)
                    {
                        Record(view, methodName, target, null, args);
                    }
                    break;
                case PhotonTargets.MasterClient:
                    if (PhotonNetwork.isMasterClient)
                    {
                        ExecuteRpc(view, methodName, args, localPlayer);
                    }
                    else
                    {
                        Record(view, methodName, target, null, args);
                    }
                    break;
                case PhotonTargets.AllViaServer:
                case PhotonTargets.AllBufferedViaServer:
                    if (offlineMode)
                    {
                        ExecuteRpc(view, methodName, args, localPlayer);
                    }
                    else
                    {
                        Record(view, methodName, target, null, args);
                        Deliver(() =>
                        {
                            if (view)
                            {
                                ExecuteRpc(view, methodName, args, localPlayer);
                            }
                        });
                    }
                    break;
            }
        }

        private static void Record(PhotonView view, string methodName, PhotonTargets? target, PhotonPlayer targetPlayer, object[] args)
        {
            SentRpc sent = new SentRpc();
            sent.ViewId = view.viewID;
            sent.Method = methodName;
            sent.Target = target;
            sent.TargetPlayer = targetPlayer;
            sent.Args = args;
            SentRpcs.Add(sent);
        }

        // A trailing PhotonMessageInfo gets the sender; a returned IEnumerator runs as a coroutine.
        internal static void ExecuteRpc(PhotonView view, string methodName, object[] args, PhotonPlayer sender)
        {
            if (args == null)
            {
                args = new object[0];
            }
            PhotonMessageInfo info = new PhotonMessageInfo(sender, PhotonNetwork.time, view);
            bool found = false;
            foreach (MonoBehaviour behaviour in RpcMonoBehaviours(view))
            {
                if (!behaviour)
                {
                    continue;
                }
                HashSet<MethodInfo> called = new HashSet<MethodInfo>();
                for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true) || !called.Add(method.GetBaseDefinition()))
                        {
                            continue;
                        }
                        object[] callArgs = MatchArguments(method.GetParameters(), args, info);
                        if (callArgs == null)
                        {
                            continue;
                        }
                        found = true;
                        object result;
                        try
                        {
                            result = method.Invoke(behaviour, callArgs);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException ?? e);
                            continue;
                        }
                        if (result is IEnumerator)
                        {
                            behaviour.StartCoroutine((IEnumerator)result);
                        }
                    }
                }
            }
            if (!found)
            {
                Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + args.Length);
            }
        }

        private static MonoBehaviour[] RpcMonoBehaviours(PhotonView view)
        {
            MonoBehaviour[] behaviours;
            if (useRpcMonoBehaviourCache && rpcMonoBehaviours.TryGetValue(view, out behaviours))
            {
                return behaviours;
            }
            behaviours = view.GetComponents<MonoBehaviour>();
            if (useRpcMonoBehaviourCache)
            {
                rpcMonoBehaviours[view] = behaviours;
            }
            return behaviours;
        }

        private static object[] MatchArguments(ParameterInfo[] parameters, object[] args, PhotonMessageInfo info)
        {
            if (parameters.Length == args.Length && ArgumentsFit(parameters, args))
            {
                return ConvertEnums(parameters, args, args.Length);
            }
            if (parameters.Length == args.Length + 1 && parameters[parameters.Length - 1].ParameterType == typeof(PhotonMessageInfo) && ArgumentsFit(parameters, args))
            {
                object[] withInfo = ConvertEnums(parameters, args, args.Length + 1);
                withInfo[args.Length] = info;
                return withInfo;
            }
            if (parameters.Length == 1 && parameters[0].ParameterType == typeof(object[]))
            {
                return new object[] { args };
            }
            return null;
        }

        private static bool ArgumentsFit(ParameterInfo[] parameters, object[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (args[i] == null)
                {
                    if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                    {
                        return false;
                    }
                }
                else if (!type.IsInstanceOfType(args[i]) && !(type.IsEnum && Enum.GetUnderlyingType(type) == args[i].GetType()))
                {
                    return false;
                }
            }
            return true;
        }

        // An enum sent as its underlying number arrives as the enum again.
        private static object[] ConvertEnums(ParameterInfo[] parameters, object[] args, int length)
        {
            object[] converted = new object[length];
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                converted[i] = args[i] != null && type.IsEnum && !type.IsInstanceOfType(args[i]) ? Enum.ToObject(type, args[i]) : args[i];
            }
            return converted;
        }
    }
}

// Stand-in for the Photon cloud: the in-process servers, plus the host's controls (namespace StandIn).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace StandIn
{
    public partial class SentRpc
    {
        public string Method;
        public PhotonPlayer TargetPlayer;
        public object[] Args;
    }

    public static partial class PhotonCloud
    {
        internal static ServerSettings serverSettings;
        internal static AuthenticationValues authValues;
        internal static bool offlineMode;
        internal static bool messageQueueRunning;
        internal static bool useRpcMonoBehaviourCache;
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
            offlineMode = false;
            messageQueueRunning = true;
            useRpcMonoBehaviourCache = false;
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

        // While set, connecting fails, and setting it drops a connection that is up.
        public static bool Offline
        {
            get { return unreachable; }
            set
            {
                unreachable = value;
                if (value && !offlineMode && state != ClientState.PeerCreated && state != ClientState.Disconnecting)
                {
                    CloseConnection(state == ClientState.ConnectingToNameServer ? "OnFailedToConnectToPhoton" : "OnConnectionFail");
                }
            }
        }

        // Another player joins a room (the current one when none is named).
        public static PhotonPlayer AddRemotePlayer(string nickName, string userId = null, Hashtable props = null, Room room = null)
        {
            Room target = room ?? currentRoom;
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
            // A client in the lobby gets no OnReceivedRoomListUpdate here when players join or
            // leave, while the Photon master server sends lobby clients room list updates as rooms
            // change.
            if (target == currentRoom)
            {
                Deliver(() => SendMonoMessage("OnPhotonPlayerConnected", newPlayer));
            }
            return newPlayer;
        }

        // Another player leaves the current room: its objects go, the master client moves on.
        public static void RemoveRemotePlayer(PhotonPlayer player)
        {
            Room room = player.room;
            room.RemovePlayer(player);
            PhotonPlayer newMaster = null;
            if (room.masterClientId == player.ID)
            {
                room.masterClientId = LowestActor(room);
                room.players.TryGetValue(room.masterClientId, out newMaster);
            }
            // The leaver's objects go whatever the room's CleanupCacheOnLeave says; in PUN, with
            // that option false, a leaving player's instantiated objects stay in the room.
            DestroyPlayerObjects(player.ID);
            Deliver(() =>
            {
                if (newMaster != null)
                {
                    SendMonoMessage("OnMasterClientSwitched", newMaster);
                }
                SendMonoMessage("OnPhotonPlayerDisconnected", player);
            });
        }

        public static void SetPlayerProperties(PhotonPlayer player, Hashtable props)
        {
            SetPlayerCustomProperties(player, props);
        }

        // Another player's PhotonNetwork.Instantiate arriving here.
        public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
        {
            return InstantiateOwned(owner, prefabName, position, rotation);
        }

        // Another player's RPC arriving here (no RPC of the game asks who sent it).
        public static void SendRpcFrom(PhotonPlayer sender, PhotonView view, string methodName, params object[] args)
        {
            if (view)
            {
                ExecuteRpc(view, methodName, args);
            }
        }

        // A room made by other players, its properties all listed in the lobby; the first name is its master.
        public static Room CreateRemoteRoom(string name, Hashtable props, int maxPlayers, params string[] playerNickNames)
        {
            RoomOptions options = new RoomOptions();
            options.MaxPlayers = (byte)maxPlayers;
            options.CustomRoomProperties = props;
            List<string> listed = new List<string>();
            foreach (object key in props.Keys)
            {
                if (key is string)
                {
                    listed.Add((string)key);
                }
            }
            options.CustomRoomPropertiesForLobby = listed.ToArray();
            Room room = NewCloudRoom(name, options);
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
            if (state != ClientState.PeerCreated)
            {
                Debug.LogWarning("Connecting while not disconnected (" + state + ") does nothing.");
                return false;
            }
            if (offlineMode)
            {
                Debug.LogWarning("Connecting ends the offline mode.");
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

        // On the master server the client always joins the lobby.
        private static void ArriveOnMaster()
        {
            state = ClientState.JoinedLobby;
            insideLobby = true;
            SendMonoMessage("OnJoinedLobby");
            SendMonoMessage("OnReceivedRoomListUpdate");
        }

        internal static void Disconnect()
        {
            if (offlineMode)
            {
                ClearOfflineRoom();
                offlineMode = false;
                localPlayer.ID = -1;
                state = ClientState.PeerCreated;
                connectionEpoch++;
                Deliver(() => SendMonoMessage("OnDisconnectedFromPhoton"));
                return;
            }
            if (state == ClientState.PeerCreated || state == ClientState.Disconnecting)
            {
                return;
            }
            CloseConnection(null);
        }

        // The connection closes on the next frame; a failure callback, when named, comes before the disconnect.
        private static void CloseConnection(string failureCallback)
        {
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
                if (failureCallback != null)
                {
                    SendMonoMessage(failureCallback, DisconnectCause.DisconnectByClientTimeout);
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
                Debug.LogError("The offline mode cannot start while connected.");
                return;
            }
            ClearOfflineRoom();
            offlineMode = value;
            localPlayer.ID = -1;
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
            Debug.LogError(operation + " needs the client on the master server.");
            return false;
        }

        private static bool EnterOfflineRoom(string roomName, RoomOptions options, string operation)
        {
            if (currentRoom != null)
            {
                Debug.LogError(operation + " in offline mode needs the client out of its room.");
                return false;
            }
            Room room = new Room(roomName, options);
            localPlayer.ID = 1;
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
                Debug.LogError("JoinRoom needs a room name.");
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

        // The first open room with a free place whose lobby lists the expected properties.
        internal static bool JoinRandomRoom(Hashtable expectedProperties)
        {
            if (offlineMode)
            {
                return EnterOfflineRoom("offline room", null, "JoinRandomRoom");
            }
            if (!CanUseMaster("JoinRandomRoom"))
            {
                return false;
            }
            Hashtable expected = StripToStringKeys(expectedProperties);
            StartJoining(() =>
            {
                Room chosen = rooms.Find(r => MatchesRandom(r, expected));
                if (chosen == null)
                {
                    FailJoining("OnPhotonRandomJoinFailed", 32760, "No match found");
                    return;
                }
                EnterCloudRoom(chosen, false);
            });
            return true;
        }

        private static bool MatchesRandom(Room room, Hashtable expected)
        {
            if (!room.IsOpen || !room.IsVisible || IsFull(room) || room.players.Count == 0)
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
            localPlayer.ID = room.nextActorNr++;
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
                Debug.LogWarning("LeaveRoom outside a room does nothing.");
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
            localPlayer.ID = -1;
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

        internal static void SetPlayerCustomProperties(PhotonPlayer player, Hashtable propertiesToSet)
        {
            Hashtable changed = StripToStringKeys(propertiesToSet);
            Merge(player.CustomProperties, changed);
            if (player.IsLocal || (currentRoom != null && player.room == currentRoom))
            {
                Deliver(() => SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { player, changed }));
            }
        }

        // The game sets only the current room's properties.
        internal static void SetRoomCustomProperties(Room room, Hashtable propertiesToSet)
        {
            Hashtable changed = StripToStringKeys(propertiesToSet);
            Merge(room.CustomProperties, changed);
            Deliver(() => SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", changed));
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

        internal static bool FindFriends(string[] friendsToFind)
        {
            if (offlineMode || fetchingFriends)
            {
                return false;
            }
            if (state != ClientState.ConnectedToMaster && state != ClientState.JoinedLobby)
            {
                Debug.LogWarning("FindFriends works only on the master server (" + state + ").");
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
                    info.IsOnline = info.Room.Length > 0 || onlineUsers.Contains(userId);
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
            // PUN stores scene view ids with the scene in the editor, while here a scene view
            // takes the lowest free id below MAX_VIEW_IDS when it wakes, so the ids follow the
            // order in which the scene's views wake.
            for (int id = 1; id < PhotonNetwork.MAX_VIEW_IDS; id++)
            {
                if (FindView(id) == null)
                {
                    return id;
                }
            }
            throw new InvalidOperationException("No scene view id is free.");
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
            throw new InvalidOperationException("Player " + ownerId + " has no view id free.");
        }

        // The clone's PhotonViews are numbered before it wakes: the prefab's get the ids while it is copied.
        internal static GameObject InstantiateOwned(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = Resources.Load(prefabName) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("No prefab " + prefabName + " to instantiate.");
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
                    prefabViews[i].viewID = ids[i];
                }
                go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            }
            finally
            {
                foreach (PhotonView prefabView in prefabViews)
                {
                    prefabView.viewID = 0;
                }
            }
            instantiated.Add(go);
            return go;
        }

        // The game destroys only the player it instantiated.
        internal static void NetworkDestroy(GameObject go)
        {
            // The object goes only on this client and nothing is recorded in SentRpcs, while PUN's
            // network destroy removes it on every client in the room.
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
                if (view && view.ownerId == actorId && !owned.Contains(view.gameObject))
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
            if (!PhotonNetwork.connected)
            {
                Debug.LogError("RPC " + methodName + " while not connected goes nowhere.");
                return;
            }
            if (currentRoom == null)
            {
                Debug.LogWarning("RPC " + methodName + " outside a room goes nowhere.");
                return;
            }
            if (targetPlayer != null)
            {
                if (targetPlayer == localPlayer)
                {
                    ExecuteRpc(view, methodName, args);
                }
                else if (!offlineMode)
                {
                    Record(methodName, targetPlayer, args);
                }
                return;
            }
            switch (target.Value)
            {
                case PhotonTargets.All:
                    if (!offlineMode)
                    {
                        Record(methodName, null, args);
                    }
                    ExecuteRpc(view, methodName, args);
                    break;
                case PhotonTargets.Others:
                    if (!offlineMode)
                    {
                        Record(methodName, null, args);
                    }
                    break;
                case PhotonTargets.MasterClient:
                    if (PhotonNetwork.isMasterClient)
                    {
                        ExecuteRpc(view, methodName, args);
                    }
                    else
                    {
                        Record(methodName, null, args);
                    }
                    break;
            }
        }

        private static void Record(string methodName, PhotonPlayer targetPlayer, object[] args)
        {
            SentRpc sent = new SentRpc();
            sent.Method = methodName;
            sent.TargetPlayer = targetPlayer;
            sent.Args = args;
            SentRpcs.Add(sent);
        }

        // Each [PunRPC] method of that name on the view's object whose parameters take the arguments.
        internal static void ExecuteRpc(PhotonView view, string methodName, object[] args)
        {
            bool found = false;
            foreach (MonoBehaviour behaviour in RpcMonoBehaviours(view))
            {
                if (!behaviour)
                {
                    continue;
                }
                for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true) || !ArgumentsFit(method.GetParameters(), args))
                        {
                            continue;
                        }
                        found = true;
                        try
                        {
                            method.Invoke(behaviour, args);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException ?? e);
                        }
                    }
                }
            }
            if (!found)
            {
                Debug.LogError("RPC " + methodName + " finds no [PunRPC] method for its " + args.Length + " arguments on view " + view.viewID + ".");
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

        private static bool ArgumentsFit(ParameterInfo[] parameters, object[] args)
        {
            // The counts must match exactly, so an RPC method whose last parameter is
            // PhotonMessageInfo is never found here; PUN matches such a method and passes it the
            // message info with the sender.
            if (parameters.Length != args.Length)
            {
                return false;
            }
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
                else if (!type.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

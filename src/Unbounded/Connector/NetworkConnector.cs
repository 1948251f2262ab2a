/*
 * Runs a PlayFab sign-in and setup sequence as a state machine, and wraps the PlayFab client calls
 * the game makes after that. The public connect and register methods hand credentials to the Init
 * state, mark the connector initialized and enter Init. From then on Update ticks the machine each
 * frame, and states move it forward through EnterState, which also raises onConnectionStateChange.
 * Save requests queue UserDataType keys, which become one key/value UpdateUserData request either
 * at once or after a half-second delay. Every wrapped call treats an error with HttpCode 0 as a
 * lost connection; other errors go to a message box or to the caller's failure delegate.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using PlayFab;
using PlayFab.ClientModels;
using RogueAgents.States;
using Unbounded.Connector;
using UnityEngine;

/// <summary>
/// Controls PlayFab connection
/// </summary>
public class NetworkConnector : Singleton<NetworkConnector>
{
    /// <summary>
    /// Each value's integer doubles as the index of its state object in allInitializationStates, so
    /// the order here must match the order of the inserts in SingletonAwake.
    /// </summary>
    public enum ConnectorInitializationState
    {
        Init, Validate, Waiting, ConnectorFail, TryLogin,
        TryRegister, LoggingIn, LoadUserData, LoadLeaderBoard,
        AuthenticatePhoton, SetupPhoton, LoadFriendList, FindFriends, Connected    
    }

    /// <summary>
    /// The state last passed to EnterState. OnApplicationPause reads it to decide whether to
    /// restart the sequence.
    /// </summary>
    public ConnectorInitializationState currentInitializationState;
    /// <summary>
    /// Static and set by OnLoginComplete. AddUsernamePassword writes the new username into it, so
    /// it must be assigned before that call succeeds.
    /// </summary>
    public static UserAccountInfo AccountInfo;
    public delegate void initializationStateEvent(ConnectorInitializationState m);
    public delegate void voidEvent();
    public delegate void void_String_Event(string m);
    public delegate void void_int_Event(int i);

    /// <summary>
    /// Holds the value of currentInitializationState from just before the most recent EnterState
    /// call.
    /// </summary>
    private ConnectorInitializationState previousState;
    private StateMachine connectorStateMachine;
    private List<NetworkConnectorInitialization_States> allInitializationStates;
    /// <summary>
    /// Gates Update. It is set by every connect or register entry point and cleared again by
    /// InvalidVersion when a handler is subscribed.
    /// </summary>
    private bool isInititalized;
    /// <summary>
    /// Pending save keys, possibly with duplicates. UpdateUserData empties the list when it builds
    /// a request.
    /// </summary>
    private List<UserDataType> keysToSave;
    /// <summary>
    /// Completion callbacks gathered from delayed saves. Save passes them to a single
    /// UpdateUserData request and then resets this to null.
    /// </summary>
    private Action saveCallbacks;

    public event voidEvent onRegisterStart, onLoginStart, onLoad, onLoaded;
    public event void_String_Event onLoginFail, onRegisterFail;
    public event void_int_Event OnInvalidVersion;
    /// <summary>
    /// Invoke when the network loses connection
    /// </summary>
    public event voidEvent OnLostConnection;
    public event initializationStateEvent onConnectionStateChange;
    /// <summary>
    /// Static and set on every OnInitLogin, so it holds the id from the most recent login.
    /// </summary>
    public static string PlayFabId = string.Empty;

    protected override void SingletonAwake()
    {
        // The queue, the machine and the state list are created here, so any method that uses them
        // depends on this running first.
        keysToSave = new List<UserDataType>();
        connectorStateMachine = new StateMachine();
        allInitializationStates = new List<NetworkConnectorInitialization_States>();

        // Each insert goes at an index equal to the list's current count, so it acts as an append.
        // If one were moved out of enum order, Insert would throw ArgumentOutOfRangeException
        // because its index would be past the end.
        allInitializationStates.Insert((int)ConnectorInitializationState.Init, new Init(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.Validate, new Validate(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.Waiting, new Waiting(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.ConnectorFail, new ConnectorFail(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.TryLogin, new TryLogin(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.TryRegister, new TryRegister(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.LoggingIn, new LoggingIn(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.LoadUserData, new LoadUserData(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.LoadLeaderBoard, new LoadLeaderBoard(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.AuthenticatePhoton, new AuthenticatePhoton(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.SetupPhoton, new SetupPhoton(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.LoadFriendList, new LoadFriendList(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.FindFriends, new FindFriends(this));
        allInitializationStates.Insert((int)ConnectorInitializationState.Connected, new Connected(this));
    }

    private void Start()
    {
    }

    /// <summary>
    /// The machine is only ticked once a connect method has run and before InvalidVersion clears
    /// it.
    /// </summary>
    private void Update()
    {
        if (isInititalized && connectorStateMachine != null)
        {
            connectorStateMachine.Update();
        }
    }

    /// <summary>
    /// When the app is paused partway through the sequence, the connector goes back to Init so the
    /// whole sequence runs again on resume. A connector that is already Connected is left alone.
    /// </summary>
    private void OnApplicationPause(bool pauseState)
    {
        if (pauseState)
        {
            if (isInititalized && currentInitializationState != ConnectorInitializationState.Connected)
            {
                EnterState(ConnectorInitializationState.Init);
            }
        }
    }

    /// <summary>
    /// All five entry points follow the same steps. They set isInititalized so Update starts
    /// ticking, give the Init state its input, and only then enter Init, so the state already holds
    /// the credentials when the machine runs it.
    /// </summary>
    public void ConnectToPlayfab()
    {
        UnityEngine.Debug.Log("Logging with Device ID");
        isInititalized = true;
        Init init = allInitializationStates[(int)ConnectorInitializationState.Init] as Init;
        init.InputData();
        EnterState(ConnectorInitializationState.Init);
    }

    public void PlayAsGuest()
    {
        isInititalized = true;
        Init init = allInitializationStates[(int)ConnectorInitializationState.Init] as Init;
        init.PlayAsGuest();
        EnterState(ConnectorInitializationState.Init);
    }

    public void ConnectToPlayfab(string username, string password)
    {
        isInititalized = true;
        Init init = allInitializationStates[(int)ConnectorInitializationState.Init] as Init;
        init.InputPlayfabLoginData(username, password, LoginType.LoginWithPlayFab);
        EnterState(ConnectorInitializationState.Init);
    }

    public void ConnectToPlayfabWithSavedID(string username, string savedID)
    {
        isInititalized = true;
        Init init = allInitializationStates[(int)ConnectorInitializationState.Init] as Init;
        init.InputSavedLogin(username, savedID);
        EnterState(ConnectorInitializationState.Init);
    }

    public void RegisterNewAccount(string username, string password)
    {
        isInititalized = true;
        Init init = allInitializationStates[(int)ConnectorInitializationState.Init] as Init;
        init.InputPlayfabLoginData(username, password, LoginType.RegisterNewPlayer);
        EnterState(ConnectorInitializationState.Init);
    }

    /// <summary>
    /// With Immediate the save happens now. Any other SaveType schedules Save after 0.5 seconds.
    /// Because Save calls CancelInvoke, saves requested within that window collapse into one
    /// request. For example, Stats at 0.0s and Character at 0.2s leave two pending invokes; the
    /// first fires at 0.5s, cancels the second, and sends both keys together.
    /// </summary>
    public void SaveUserData(UserDataType keyToSave, RougeGameManager.SaveType saveType)
    {
        // Guest accounts queue nothing in this overload.
        if (UserManager.isGuestAccount)
        {
            return;
        }

        keysToSave.Add(keyToSave);
        if (saveType == RougeGameManager.SaveType.Immediate)
        {
            Save();
        }
        else

        {
            Invoke("Save", 0.5f);
        }
    }

    /// <summary>
    /// Same batching as the single-key overload, but the keys are queued without a guest check.
    /// Save and UpdateUserData still send nothing for guests.
    /// </summary>
    public void SaveUserData(UserDataType[] keyToSave, RougeGameManager.SaveType saveType)
    {
        keysToSave.AddRange(keyToSave);
        if (saveType == RougeGameManager.SaveType.Immediate)
        {
            Save();
        }
        else

        {
            Invoke("Save", 0.5f);
        }
    }

    /// <summary>
    /// With Immediate, the queued keys are sent right away through UpdateUserData, and methodToCall
    /// runs when that request succeeds. Otherwise the callback joins saveCallbacks and runs after
    /// the batched request succeeds.
    /// </summary>
    public void SaveUserData(UserDataType[] keyToSave, RougeGameManager.SaveType saveType, Action methodToCall)
    {
        keysToSave.AddRange(keyToSave);
        if (saveType == RougeGameManager.SaveType.Immediate)
        {
            UpdateUserData(methodToCall);
        }
        else

        {
            saveCallbacks += methodToCall;
            Invoke("Save", 0.5f);
        }
    }

    private void ConnectorLog(string message)
    {
        UnityEngine.Debug.Log("Connector Log:: " + message);
    }

    /// <summary>
    /// The machine is switched before currentInitializationState is updated, so the previous value
    /// is still available to copy into previousState. Listeners are told last, after both fields
    /// hold the new state.
    /// </summary>
    public void EnterState(ConnectorInitializationState nextState)
    { 
        connectorStateMachine.EnterState(allInitializationStates[(int)nextState], true);
        previousState = currentInitializationState;
        currentInitializationState = nextState;
        if (onConnectionStateChange != null)
        {
            onConnectionStateChange(nextState);
        }
    }

    /// <summary>
    /// Stores the PlayFab id and sets the user's playfabAccount flag. It is false for None and
    /// custom-ID logins and true for saved-ID and PlayFab username logins. Any other login type
    /// leaves the flag unchanged.
    /// </summary>
    public void OnInitLogin(string _playfabId, LoginType loginType)
    {
        PlayFabId = _playfabId;

        switch (loginType)
        {
            case LoginType.None:                   
                Singleton<UserManager>.GetInstance().playfabAccount = new ObscuredBool(false);
                break;
            case LoginType.LoginWithCustomID:                    
                Singleton<UserManager>.GetInstance().playfabAccount = new ObscuredBool(false);
                break;
            case LoginType.LoginWithSavedID:
            case LoginType.LoginWithPlayFab:                    
                Singleton<UserManager>.GetInstance().playfabAccount = new ObscuredBool(true);
                break;
            default:                    break;
        }        
    }

    public void OnLoginComplete(PlayFab.ClientModels.UserAccountInfo userAccount)
    {
        AccountInfo = userAccount;
    }

    public void onFullyConnected()
    {
        Singleton<RougeGameManager>.GetInstance().ConnectionSuccess();
    }

    /// <summary>
    /// Subscribers to OnLostConnection are notified before the game manager's ConnectionLost runs.
    /// </summary>
    public void LostConnection()
    {
        if (OnLostConnection != null)
        {
            OnLostConnection();
        }
        Singleton<RougeGameManager>.GetInstance().ConnectionLost();
    }

    public void OnLoginFailEvent(string message)
    {
        UnityEngine.Debug.Log(message);
        if (onLoginFail != null)
        {
            onLoginFail(message);
        }
    }

    /// <summary>
    /// Only when a handler is subscribed is the sequence stopped: isInititalized is cleared and the
    /// machine is dropped, so Update stops ticking. Without a handler, only an error is logged and
    /// the machine keeps running.
    /// </summary>
    public void InvalidVersion(int type)
    {
        if (OnInvalidVersion != null)
        {
            OnInvalidVersion(type);
            isInititalized = false;
            connectorStateMachine = null;
        }
        else
        {
            UnityEngine.Debug.LogError("Invalid Version Event should be subscribed too.....Bro");
        }
    }

    /// <summary>
    /// For guests this returns before CancelInvoke, so the queued keys and callbacks stay where
    /// they are. Otherwise every pending delayed Save is cancelled and all gathered callbacks go to
    /// one request.
    /// </summary>
    private void Save()
    {
        if (UserManager.isGuestAccount)
        {
            return;
        }

        CancelInvoke("Save");
        UpdateUserData(saveCallbacks);
        saveCallbacks = null;
    }    

    #region Getters-Setters
    /// <summary>
    /// Reads the current value for a key from its owning manager at send time, so a batched save
    /// always sends the latest data, not the data from when the key was queued. Only the weapon
    /// part data is compressed before sending.
    /// </summary>
    private string GetData(UserDataType key)
    {
        switch (key)
        {
            case UserDataType.Stats:
                return Singleton<UserManager>.GetInstance().GetPlayerStatData();                
            case UserDataType.primaryWeapon:
                return Singleton<WeaponManager>.GetInstance().GetUserSaveData(true);
                
            case UserDataType.SecondaryWeapon:
                return Singleton<WeaponManager>.GetInstance().GetUserSaveData(false);
                
            case UserDataType.WeaponParts:
                return StringCompression.CompressString(Singleton<WeaponManager>.GetInstance().GetPartSaveData());
                
            case UserDataType.Character:
                return Singleton<CharacterManager>.GetInstance().selectedCharacter.characterID;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps each enum value to the cloud user-data key string in userDataType. ReadOnly_MatchCrate
    /// has no enum case here, so it is never written by UpdateUserData.
    /// </summary>
    private string GetKey(UserDataType key)
    {
        switch (key)
        {
            case UserDataType.Stats:
                return userDataType.Stats;
            case UserDataType.primaryWeapon:
                return userDataType.PrimaryWeapon;
            case UserDataType.SecondaryWeapon:
                return userDataType.SecondaryWeapon;
            case UserDataType.WeaponParts:
                return userDataType.WeaponParts;
            case UserDataType.Character:
                return userDataType.Character;
            default:
                return string.Empty;
        }
    }
    #endregion

    /// <summary>
    /// Remove currency from user
    /// </summary>
    public void removeVirtualCurrency(Action methodWhenDone, string currency, int amount,  params UserDataType[] keysToSave)
    {
        // A zero or negative amount becomes 1. For example, removeVirtualCurrency(cb,
        // VirtualCurrency.Gold, 0) still subtracts 1 gold.
        amount = amount > 0 ? amount : 1;
        
        var request = new PlayFab.ClientModels.SubtractUserVirtualCurrencyRequest
        {
            VirtualCurrency = currency,
            Amount = amount,
        };
        
        PlayFabClientAPI.SubtractUserVirtualCurrency(request,(result) =>
        {
            // The server's returned balance replaces the local value. Any currency code other than
            // Cash is treated as gold.
            if (currency == VirtualCurrency.Cash)
            {                                
                Singleton<UserManager>.GetInstance().updateCash(result.Balance);
            }
            else
            {
                Singleton<UserManager>.GetInstance().updateGold(result.Balance);
            }

            // Urgent is not Immediate, so these keys go through the half-second delayed save and
            // are not sent at once.
            if (keysToSave != null && keysToSave.Length > 0)
            {
                SaveUserData(keysToSave, RougeGameManager.SaveType.Urgent);
            }
            UnityEngine.Debug.Log("Currency Updated: " + result.VirtualCurrency + " " + result.Balance);

            if (methodWhenDone != null)
            {
                methodWhenDone();
            }
        }, (error) =>
        {
            UnityEngine.Debug.Log(error.ErrorMessage);
            // HttpCode 0 means no HTTP response came back, so it is treated as a lost connection
            // and not as a server-side error.
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            }
        });
    }

    /// <summary>
    /// Add Currency to user
    /// </summary>
    public void addVirtualCurrency(Action methodWhenDone, string currency, int amount, params UserDataType[] keysToSave)
    {
        // Same clamping as removeVirtualCurrency: an amount of 0 or below adds 1.
        amount = amount > 0 ? amount : 1;        
        var request = new PlayFab.ClientModels.AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = currency,
            Amount = amount
        };

        // The success path matches removeVirtualCurrency: apply the returned balance, queue a
        // delayed save of any given keys, then run methodWhenDone.
        PlayFabClientAPI.AddUserVirtualCurrency(request, (result) =>
        {
            if (currency == VirtualCurrency.Cash)
            {             
                Singleton<UserManager>.GetInstance().updateCash(result.Balance);
            }
            else
            {                
                Singleton<UserManager>.GetInstance().updateGold(result.Balance);
            }

            if (keysToSave != null && keysToSave.Length > 0)
            {
                SaveUserData(keysToSave, RougeGameManager.SaveType.Urgent);
            }
            UnityEngine.Debug.Log("Currency Updated: " + result.VirtualCurrency + " " + result.Balance);

            if (methodWhenDone != null)
            {
                methodWhenDone();
            }
        }, (error) =>
        {
            UnityEngine.Debug.Log(error.ErrorMessage);
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            }
        });
    }

    /// <summary>
    /// Update User statistics
    /// </summary>
    public void UpdateStats(Action methodWhenDone, List<StatisticUpdate> statisticUpdates)
    {
        UnityEngine.Debug.Log("Update stats");
        var request = new PlayFab.ClientModels.UpdatePlayerStatisticsRequest
        {
            Statistics = statisticUpdates            
        };

        // methodWhenDone runs only for a non-null result. On error, no callback is run; the caller
        // learns of it only through LostConnection or the message box.
        PlayFabClientAPI.UpdatePlayerStatistics(request,(result) =>
        {
            if (result != null)
            {
                 if (methodWhenDone != null)
                {
                    methodWhenDone();
                }                
            }
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            }
        });
    }

    /// <summary>
    /// Save User Data to cloud
    /// </summary>
    private void UpdateUserData(Action methodWhenDone = null)
    {
        if (UserManager.isGuestAccount)
        {
            return;
        }

        // Keys are de-duplicated, so each cloud key is written once per request even if it was
        // queued several times. Because GetData reads live state, it does not matter which
        // duplicate is kept.
        var dataToSave = new Dictionary<string, string>();
        for (int i = 0; i < keysToSave.Count; i++)
        {
            if (!dataToSave.ContainsKey(GetKey(keysToSave[i])))
            {
                dataToSave.Add(GetKey(keysToSave[i]), GetData(keysToSave[i]));
            }
        }
        // The queue is cleared before the request goes out, so keys added while it is in flight
        // wait for the next save. Keys in a failed request are not requeued.
        keysToSave.Clear();

        var request = new PlayFab.ClientModels.UpdateUserDataRequest
        {
            Data = dataToSave,
            Permission = PlayFab.ClientModels.UserDataPermission.Public
        };

        PlayFabClientAPI.UpdateUserData(request, (result) =>
        {
            UnityEngine.Debug.Log("Successfully updated user data");
            if (methodWhenDone != null)
            {
                methodWhenDone();
            }
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            }
        });
    }

    /// <summary>
    /// Attaches username, email and password to the signed-in account. The success callback runs
    /// only after the follow-up UnlinkCustomID also succeeds.
    /// </summary>
    public void AddUsernamePassword(string email, string username, string password, Action successMethod, Action<string> failureMethod)
    {
        var request = new AddUsernamePasswordRequest()
        {
            Username = username,
            Email = email,
            Password = password
        };

        PlayFabClientAPI.AddUsernamePassword(request, (result) =>
        {
            AccountInfo.Username = result.Username;
            UnlinkCustomID(username, password, successMethod);
        }, (error) =>
        {
            // The caller's failure handler runs first. Then the usual handling follows, so a
            // non-connection error also opens a message box.
            if (failureMethod != null)
            {
                failureMethod(error.ErrorMessage);
            }
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            }
        });
    }

    /// <summary>
    /// Removes the link between this device's unique identifier and the account, then stores the
    /// username in player prefs. successMethod is not called on any error, including the not-linked
    /// case.
    /// </summary>
    public void UnlinkCustomID(string username, string password, Action successMethod)
    {
        var request = new UnlinkCustomIDRequest()
        {
            CustomId = PlayFabSettings.DeviceUniqueIdentifier            
        };

        PlayFabClientAPI.UnlinkCustomID(request, (result) =>
        {
            Singleton<UserManager>.GetInstance().SaveUserToPlayerPrefs(username);

            if (successMethod != null)
            {
                successMethod();
            }
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else if (error.Error != PlayFabErrorCode.CustomIdNotLinked && (int)error.Error != 1014)
            {
                Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            }
            ConnectorLog(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Asks only for PlayFab friends, not Facebook or Steam ones. Each friend profile includes
    /// creation time, display name, last login and statistics.
    /// </summary>
    public void GetFriendList(Action<GetFriendsListResult> successMethod, Action<PlayFabError> failureMethod)
    {
        var playerProfileConstraints = new PlayerProfileViewConstraints
        {
            ShowCreated = true,
            ShowDisplayName = true,            
            ShowLastLogin = true,            
            ShowStatistics = true
        };

        var request = new GetFriendsListRequest
        {
            IncludeFacebookFriends = false,
            IncludeSteamFriends = false,
            ProfileConstraints = playerProfileConstraints
        };

        PlayFabClientAPI.GetFriendsList(request, (result) =>
        {            
           if (successMethod != null)
           {
               successMethod(result);
           }
        }, (error) =>
        {
            // On a lost connection, failureMethod is not called; only LostConnection runs. The
            // same holds for all the friend and leaderboard wrappers below.
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {
                    failureMethod(error);
                }
            }
        });
    }
    #region FriendRequest    
    public void AddFriend(string _username, Action<AddFriendResult > successMethod, Action<PlayFabError> failureMethod)
    {        
        var request = new AddFriendRequest();
        request.FriendUsername = _username;

        PlayFabClientAPI.AddFriend(request, (result) =>
        {
            if (successMethod != null)
            {
                successMethod(result);
            }
        }, (error) =>
        {
             if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {

                    failureMethod(error);
                }                
            }
        });
    }    

    /// <summary>
    /// Runs any named cloud script. It sends an object with a PlayFabId property, or no parameter
    /// at all when the id is null or empty.
    /// </summary>
    public void ExecuteFriendCloudScript(string cloudScriptMethodName, string _playfabId, Action<ExecuteCloudScriptResult> successMethod, Action<PlayFabError> failureMethod)
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = cloudScriptMethodName,
            FunctionParameter = string.IsNullOrEmpty(_playfabId) ? null : new
            {
                PlayFabId = _playfabId
            }
        };
        PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
        {
            if (successMethod != null)
            {
                successMethod(result);
            }           
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {
                    failureMethod(error);
                }
            }
        });

    }

    /// <summary>
    /// Calls the SendFriendRequest cloud function with the target's id under the property name
    /// PlayFabId.
    /// </summary>
    public void SendFriendRequest(string _playfabId, Action<ExecuteCloudScriptResult > successMethod, Action<PlayFabError> failureMethod)
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "SendFriendRequest",
            FunctionParameter = new
            {
                PlayFabId = _playfabId
            }
        };
        PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
        {
            if (successMethod != null)
            {
                successMethod(result);
            }           
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {
                    failureMethod(error);
                }
            }
        });
    }

    /// <summary>
    /// Calls the RemoveFriend cloud function and passes its full result on. The overload below is
    /// selected when the success delegate takes no arguments.
    /// </summary>
    public void RemoveFriend(string _playfabId, Action<ExecuteCloudScriptResult > successMethod, Action<PlayFabError> failureMethod)
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "RemoveFriend",
            FunctionParameter = new
            {
                PlayFabId = _playfabId
            }
        };
        PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
        {
            if (successMethod != null)
            {

                successMethod(result);
            }           
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {
                    failureMethod(error);
                }
            }
        });
    }

    /// <summary>
    /// Calls the AcceptFriendRequest cloud function with the requester's id under PlayFabId.
    /// </summary>
    public void AcceptFriendRequest(string _playfabId, Action<ExecuteCloudScriptResult > successMethod, Action<PlayFabError> failureMethod)
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "AcceptFriendRequest",
            FunctionParameter = new
            {
                PlayFabId = _playfabId
            }
        };
        PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
        {
            if (successMethod != null)
            {
                successMethod(result);
            }           
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {
                    failureMethod(error);
                }
            }
        });
    }

    /// <summary>
    /// Calls a different cloud function, RemoveUserFriend, and sends the id under the lowercase
    /// property name playfabid. The cloud script receives the name exactly as written here.
    /// </summary>
    public void RemoveFriend(string playfabId, Action successMethod, Action<PlayFabError> failureMethod)
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "RemoveUserFriend",
            FunctionParameter = new
            {
                playfabid = playfabId
            }
        };

        PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
        {
            if (successMethod != null)
            {
                successMethod();
            }
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {
                    failureMethod(error);
                }
            }
        });
    }
    #endregion

    /// <summary>
    /// Fetches the leaderboard entries around the current player for the XP statistic.
    /// successMethod is called without a null check, so callers must pass one.
    /// </summary>
    public void GetLeaderBoardAroundPlayer(Action<GetLeaderboardAroundPlayerResult> successMethod, Action<PlayFabError> failureMethod)
    {
        var request = new GetLeaderboardAroundPlayerRequest()
        {
            StatisticName = StatType.XP
        };

        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, (result) =>
        {
            successMethod(result);
        }, (error) =>
        {
            if (error.HttpCode == 0)
            {
                LostConnection();
            }
            else
            {
                if (failureMethod != null)
                {
                    failureMethod(error);
                }
            }
        });
    }
}

/// <summary>
/// Statistic names sent to PlayFab. XP is the statistic GetLeaderBoardAroundPlayer queries.
/// </summary>
public class StatType
{
    public const string XP = "XP";
    public const string KILL = "KILLS";
    public const string DEATH = "DEATH";
    public const string ASSIST = "ASSIST";
    public const string GAMES = "GAMES";    
    public const string HEADSHOTS = "HEADSHOTS";
}

/// <summary>
/// Default character and weapon ids for a new user.
/// </summary>
public class NewUserData
{
    public string SelectedCharacterID = "Bravo_1";
    public string SelectedPrimaryWeaponID = "ACR";
    public string SelectedSecondaryWeaponID = "Makarych";
}
public class CatalogClass
{
    public const string CHARACTER = "CHARACTER";
    public const string WEAPON = "WEAPON";
}
public class CatalogItemClass
{
    public const string Characters = "Characters";
    public const string Weapon = "Weapon";
}
/// <summary>
/// Cloud user-data key names. GetKey maps the UserDataType enum onto all of them except
/// ReadOnly_MatchCrate.
/// </summary>
public class userDataType
{
    public const string Stats = "UserStatData";
    public const string PrimaryWeapon = "SelectedPrimaryWeaponID";
    public const string SecondaryWeapon = "SelectedSecondaryWeaponID";
    public const string WeaponParts = "UserWeaponPartData";
    public const string Character = "SelectedCharacterID";
    public const string ReadOnly_MatchCrate = "MatchCrate";
}

/// <summary>
/// Key names for title data entries.
/// </summary>
public class GameTitleDataType
{
    public const string Weapon = "WeaponTitleData";
    public const string Character = "CharacterTitleData";
    public const string WeaponPart = "WeaponPartTitleData";
    public const string GameTitleData = "GameTitleData";
    public const string GameVersions = "GameVersions";    
    public const string IAPData = "IAPData";
    public const string GameSettings = "RogueGameSettings";
}

/// <summary>
/// Virtual currency codes. The currency wrappers compare against Cash, and any other code updates
/// gold.
/// </summary>
public class VirtualCurrency
{
    public const string Gold = "GO";
    public const string Cash = "CA";
    /// <summary>
    /// Takes 5 percent of the cash and truncates it toward zero. For example, 250 cash gives 12
    /// gold, and 19 cash gives 0.
    /// </summary>
    public static int CashToGold(int cash)
    {
        return (int)(cash * 0.05f);
    }
}
namespace Unbounded.Connector
{
    /// <summary>
    /// Base class for every initialization state. It keeps a back-reference so a state can call the
    /// connector, for example EnterState to move the sequence on.
    /// </summary>
    public abstract class NetworkConnectorInitialization_States : RogueAgents.States.State
    {
        public NetworkConnector connector;

        public NetworkConnectorInitialization_States(NetworkConnector _connector)
        {
            connector = _connector;
        }
    }
}

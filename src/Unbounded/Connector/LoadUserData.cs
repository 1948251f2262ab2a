/*
 * Five PlayFab requests are sent together on Enter, and each success parks its answer in a field
 * and counts it. Answers only count while the connector is still in LoadUserData, for the current
 * attempt and before any error. The first error that passes this check goes to ConnectorFail and
 * blocks the rest of that attempt. HandOnData reads all five fields at once, so it runs only after
 * the last answer.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Loads the account's data: the title data that the managers read (weapons, parts,
    /// characters, store products, game settings), the inventory and wallet, the statistics, the
    /// saved choices (weapons, parts, character) and the earned match crates. The five requests run
    /// together; once all have answered, each piece is handed to the class that reads it, title
    /// data first, and the leaderboard follows.
    /// </summary>
    public class LoadUserData : NetworkConnectorInitialization_States
    {
        /// <summary>
        /// Read-only user data "MatchCrate": the match crates the player has earned.
        /// </summary>
        [Serializable]
        public class CrateUserData
        {
            public List<string> crates;
        }

        /// <summary>
        /// Must equal the number of PlayFab calls in Enter. With one request too few, the data
        /// would be handed on before the last answer. With one too many, the count would never be
        /// reached.
        /// </summary>
        private const int RequestCount = 5;

        /// <summary>
        /// Raised on each Enter and captured by that Enter's callbacks, so late answers to an
        /// earlier Enter are dropped. For example, after two Enters attempt is 2, and a callback
        /// holding thisAttempt 1 returns at once.
        /// </summary>
        private int attempt;
        private int answered;
        /// <summary>
        /// Set by the first counted error, so later errors of the same attempt are not reported
        /// again and its later successes cannot complete it.
        /// </summary>
        private bool failed;

        /// <summary>
        /// These fields are not cleared on Enter. HandOnData still sees only this attempt's
        /// answers, because it runs only when all five successes of the attempt have overwritten
        /// them.
        /// </summary>
        private Dictionary<string, string> titleData;
        private GetPlayerStatisticsResult statistics;
        private GetUserInventoryResult inventory;
        private Dictionary<string, UserDataRecord> userData;
        private Dictionary<string, UserDataRecord> readOnlyData;

        public LoadUserData(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            attempt++;
            int thisAttempt = attempt;
            answered = 0;
            failed = false;

            Singleton<UserManager>.GetInstance().InitiliazedLoad();

            Action<PlayFabError> onError = error =>
            {
                // Same filter as in Answered: a stale attempt, an earlier error or a state the
                // connector has already left makes the error do nothing.
                if (thisAttempt != attempt || failed || connector.currentInitializationState != ConnectorState.LoadUserData)
                {
                    return;
                }

                failed = true;
                ConnectorFail.OnPlayFabError(connector, error);
            };

            var titleRequest = new GetTitleDataRequest
            {
                Keys = new List<string>
                {
                    GameTitleDataType.Weapon,
                    GameTitleDataType.WeaponPart,
                    GameTitleDataType.Character,
                    GameTitleDataType.IAPData,
                    GameTitleDataType.GameSettings
                }
            };
            // The callbacks may come back in any order. Each only stores its own piece and lets
            // Answered decide when all have arrived.
            PlayFabClientAPI.GetTitleData(titleRequest, result =>
            {
                titleData = result.Data;
                Answered(thisAttempt);
            }, onError);

            PlayFabClientAPI.GetPlayerStatistics(new GetPlayerStatisticsRequest(), result =>
            {
                statistics = result;
                Answered(thisAttempt);
            }, onError);

            PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), result =>
            {
                inventory = result;
                Answered(thisAttempt);
            }, onError);

            PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result =>
            {
                userData = result.Data;
                Answered(thisAttempt);
            }, onError);

            PlayFabClientAPI.GetUserReadOnlyData(new GetUserDataRequest(), result =>
            {
                readOnlyData = result.Data;
                Answered(thisAttempt);
            }, onError);
        }

        private void Answered(int thisAttempt)
        {
            if (thisAttempt != attempt || failed || connector.currentInitializationState != ConnectorState.LoadUserData)
            {
                return;
            }

            // Only counted answers reach this line. The fifth one (answered == 5) hands the data
            // on once and moves to LoadLeaderBoard.
            answered++;
            if (answered == RequestCount)
            {
                HandOnData();
                connector.EnterState(ConnectorState.LoadLeaderBoard);
            }
        }

        private void HandOnData()
        {
            // Title data first: the user's choices and items refer to it.
            Singleton<WeaponManager>.GetInstance().LoadTitleData(GetTitleData(GameTitleDataType.Weapon));
            Singleton<WeaponManager>.GetInstance().LoadPartTitleData(GetTitleData(GameTitleDataType.WeaponPart));
            Singleton<CharacterManager>.GetInstance().LoadTitleData(GetTitleData(GameTitleDataType.Character));

            string iapData = GetTitleData(GameTitleDataType.IAPData);
            // A key missing from the title data comes back from GetTitleData as null.
            // WeaponManager's loaders return on null or empty, and the IAP JSON is only parsed
            // when it is present.
            if (iapData != null)
            {
                Singleton<IAPManager>.GetInstance().LoadTitleData(JsonUtility.FromJson<IAPManager.ProductData>(iapData));
            }

            Singleton<GameSettingsManager>.GetInstance().LoadTitleData(GetTitleData(GameTitleDataType.GameSettings));

            // The account's items and saved choices (weapons, parts, character).
            Singleton<WeaponManager>.GetInstance().LoadInventory(inventory.Inventory);
            Singleton<CharacterManager>.GetInstance().LoadInventory(inventory.Inventory);
            Singleton<WeaponManager>.GetInstance().LoadUserData(userData);
            Singleton<CharacterManager>.GetInstance().LoadUserData(userData);

            // Statistics, wallet and earned crates.
            UserManager userManager = Singleton<UserManager>.GetInstance();
            userManager.HandleStatLoad(statistics);
            // GetCurrency gives 0 when the wallet has no entry for that currency.
            userManager.updateGold(GetCurrency(VirtualCurrency.Gold));
            userManager.updateCash(GetCurrency(VirtualCurrency.Cash));

            // Starts from an empty object, and the null check below fills in an empty list.
            // HandleMatchCrateData therefore always gets a non-null list, even when the key is
            // missing or the JSON lacks crates.
            CrateUserData crateData = new CrateUserData();
            if (readOnlyData != null && readOnlyData.ContainsKey(userDataType.ReadOnly_MatchCrate))
            {
                crateData = JsonUtility.FromJson<CrateUserData>(readOnlyData[userDataType.ReadOnly_MatchCrate].Value);
            }
            if (crateData.crates == null)
            {
                crateData.crates = new List<string>();
            }
            userManager.HandleMatchCrateData(crateData);
        }

        /// <summary>
        /// Returns null both when no title data arrived and when the key is absent.
        /// </summary>
        private string GetTitleData(string key)
        {
            if (titleData != null && titleData.ContainsKey(key))
            {
                return titleData[key];
            }
            return null;
        }

        private int GetCurrency(string currency)
        {
            if (inventory.VirtualCurrency != null && inventory.VirtualCurrency.ContainsKey(currency))
            {
                return inventory.VirtualCurrency[currency];
            }
            return 0;
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
        }
    }
}

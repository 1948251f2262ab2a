using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// The characters of the game and the account's state of them. The sets and their variations are
/// set in the inspector and replaced by the title data "CharacterTitleData" at login. The account's
/// side comes from the login's data load: owned characters and their character points (PlayFab
/// inventory items of class "CHARACTER", custom data "Unlocked" and "CharacterPoint", which loot
/// raises) and the selected character (user data "SelectedCharacterID", default as NewUserData
/// says). Selecting saves through RougeGameManager.Save and raises onCharacterSelect; buying runs
/// the "UnlockCharacter" cloud script. Guests may look but neither select nor buy.
/// </summary>
public class CharacterManager : Singleton<CharacterManager>
{
    public const int PointsToUnlock = 1000;

    public List<CharacterVariation> characterSets = new List<CharacterVariation>();

    public CharacterIndexer selectedCharacter { get; private set; }

    /// <summary>
    /// The characterID of a newly selected character.
    /// </summary>
    public event Action<string> onCharacterSelect;

    private Dictionary<string, ItemInstance> ownedCharacters;

    protected override void SingletonAwake()
    {
        if (characterSets == null)
        {
            characterSets = new List<CharacterVariation>();
        }
        ClearUserData();
    }

    #region Loading
    /// <summary>
    /// Title data "CharacterTitleData" (the JSON of CharacterTitleData) replaces the sets.
    /// </summary>
    public void LoadTitleData(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        characterSets = JsonUtility.FromJson<CharacterTitleData>(json).characterSets;
        ApplyUserData();
    }

    /// <summary>
    /// The account's inventory: its "CHARACTER" items are the characters it has points for or owns.
    /// </summary>
    public void LoadInventory(List<ItemInstance> inventory)
    {
        ownedCharacters.Clear();
        if (inventory != null)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].ItemClass == CatalogClass.CHARACTER)
                {
                    ownedCharacters[inventory[i].ItemId] = inventory[i];
                }
            }
        }
        ApplyUserData();
    }

    /// <summary>
    /// The account's user data: the selected character (NewUserData's when none is saved).
    /// </summary>
    public void LoadUserData(Dictionary<string, UserDataRecord> data)
    {
        string characterID = new NewUserData().SelectedCharacterID;
        if (data != null && data.ContainsKey(userDataType.Character) && data[userDataType.Character] != null && !string.IsNullOrEmpty(data[userDataType.Character].Value))
        {
            characterID = data[userDataType.Character].Value;
        }
        selectedCharacter = new CharacterIndexer() { characterID = characterID };
        ApplyUserData();
    }

    /// <summary>
    /// Puts the loaded account state on the sets and finds the selected character's base set.
    /// </summary>
    private void ApplyUserData()
    {
        for (int i = 0; i < characterSets.Count; i++)
        {
            for (int j = 0; j < characterSets[i].variations.Count; j++)
            {
                CharacterSet characterSet = characterSets[i].variations[j];
                ItemInstance item;
                int points = 0;
                bool unlocked = false;
                if (ownedCharacters.TryGetValue(characterSet.ID, out item) && item.CustomData != null)
                {
                    unlocked = item.CustomData.ContainsKey("Unlocked") && item.CustomData["Unlocked"] == "true";
                    if (item.CustomData.ContainsKey("CharacterPoint"))
                    {
                        int.TryParse(item.CustomData["CharacterPoint"], out points);
                    }
                }
                characterSet.unlocked = unlocked;
                characterSet.characterPoint = points;
            }
        }
        FindBaseSet(selectedCharacter);
    }

    private void FindBaseSet(CharacterIndexer indexer)
    {
        for (int i = 0; i < characterSets.Count; i++)
        {
            if (characterSets[i].variations.Exists(variation => variation.ID == indexer.characterID))
            {
                indexer.baseSetName = characterSets[i].baseSetName;
            }
        }
    }

    /// <summary>
    /// Forgets the user's characters and selection.
    /// </summary>
    public void Logout()
    {
        ClearUserData();
    }

    private void ClearUserData()
    {
        selectedCharacter = new CharacterIndexer() { characterID = new NewUserData().SelectedCharacterID };
        ownedCharacters = new Dictionary<string, ItemInstance>();
        ApplyUserData();
    }
    #endregion

    #region Characters
    /// <summary>
    /// The live set of a character ID (a variation); null if unknown.
    /// </summary>
    public CharacterSet GetCharacterSet(string characterID)
    {
        for (int i = 0; i < characterSets.Count; i++)
        {
            CharacterSet characterSet = characterSets[i].variations.Find(variation => variation.ID == characterID);
            if (characterSet != null)
            {
                return characterSet;
            }
        }
        return null;
    }

    public CharacterSet GetCharacterSet(CharacterIndexer indexer)
    {
        return GetCharacterSet(indexer.characterID);
    }

    public CharacterVariation GetCharacterVariation(string baseSetName)
    {
        return characterSets.Find(set => set.baseSetName == baseSetName);
    }

    public bool isSelected(string characterID)
    {
        return selectedCharacter.characterID == characterID;
    }

    /// <summary>
    /// Makes an owned character the selected one, saves it and raises onCharacterSelect. Guests and
    /// characters not owned are refused.
    /// </summary>
    public void SelectCharacter(CharacterIndexer indexer)
    {
        CharacterSet characterSet = GetCharacterSet(indexer);
        if (UserManager.isGuestAccount || characterSet == null || !characterSet.unlocked)
        {
            return;
        }

        selectedCharacter = indexer;
        FindBaseSet(selectedCharacter);
        RougeGameManager.GetInstance().Save(UserDataType.Character);

        if (onCharacterSelect != null)
        {
            onCharacterSelect(indexer.characterID);
        }
    }

    /// <summary>
    /// Buys a character with cash at its cost once it has 1000 points. Returns true when the
    /// request went out: the answer marks the set unlocked, sets the cash balance and calls
    /// onSuccess, or calls onFail with its PurchaseObject.ErrorType. Refusals found here call onFail
    /// at once and return false (guests get only false).
    /// </summary>
    public bool UnlockCharacter(CharacterIndexer indexer, Action onSuccess, Action<int, bool> onFail)
    {
        if (UserManager.isGuestAccount)
        {
            return false;
        }

        CharacterSet characterSet = GetCharacterSet(indexer);
        if (characterSet == null || characterSet.unlocked)
        {
            return PurchaseFailed(onFail, PurchaseObject.ErrorType.NotFound, false);
        }
        if (characterSet.characterPoint < PointsToUnlock)
        {
            return PurchaseFailed(onFail, PurchaseObject.ErrorType.InsufficientLevel, false);
        }
        if (!UserManager.GetInstance().canBuy(VirtualCurrency.Cash, characterSet.cost))
        {
            return PurchaseFailed(onFail, PurchaseObject.ErrorType.InsufficientFunds, false);
        }

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest()
        {
            FunctionName = "UnlockCharacter",
            FunctionParameter = new
            {
                id = characterSet.ID,
                cost = characterSet.cost
            }
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result =>
        {
            PurchaseObject purchase = JsonUtility.FromJson<PurchaseObject>(result.FunctionResult.ToString());
            if (purchase.Error != PurchaseObject.ErrorType.None)
            {
                PurchaseFailed(onFail, purchase.Error, false);
                return;
            }

            characterSet.unlocked = true;
            Singleton<UserManager>.GetInstance().updateCash(purchase.Balance);
            if (onSuccess != null)
            {
                onSuccess();
            }
        }, error =>
        {
            if (error.HttpCode == 0)
            {
                NetworkConnector.GetInstance().LostConnection();
                return;
            }
            Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            PurchaseFailed(onFail, PurchaseObject.ErrorType.None, true);
        });
        return true;
    }

    private static bool PurchaseFailed(Action<int, bool> onFail, PurchaseObject.ErrorType errorType, bool playfabError)
    {
        if (onFail != null)
        {
            onFail((int)errorType, playfabError);
        }
        return false;
    }
    #endregion
}

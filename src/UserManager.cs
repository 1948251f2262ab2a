/*
 * UserManager is a singleton that holds the local player's Gold and Cash, lifetime XP, kill and
 * death totals, the running statistics of the current match and up to four match crate slots. It
 * keeps them in step with PlayFab Cloud Script replies and raises onUpdateCurrency whenever a
 * balance changes. A match runs as MatchStarted, then the AddPlayerKill, AddPlayerAssit,
 * AddPlayerDeath and AddScore calls, then MatchEnded, then UpdatePlayerStatistics. That last call
 * sends the match data, adopts the returned stats, weapon XP and cash, and files any awarded
 * crate. It also applies graphics presets through PlayerPrefs and shows rewarded ads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using UnityEngine.Advertisements;
using Unbounded.Connector;

/// <summary>
/// Parsed with JsonUtility from the Cloud Script replies of OpenMatchCrate and PurchaseLootBox;
/// callers receive any Error other than None as an InsufficientFunds PlayFabError, whatever its
/// actual value.
/// </summary>
[System.Serializable]
public class LootBoxItem {
    /// <summary>
    /// JsonUtility stores enums as integers, so these values (None 0, NotFound 1, InsufficientFunds
    /// 2, InsufficientLevel 3, WrongParameter 10) must match the server's; PurchaseObject.ErrorType
    /// swaps 2 and 3.
    /// </summary>
    public enum ErrorType {
        None,
        NotFound,
        InsufficientFunds,
        InsufficientLevel,
        WrongParameter = 10
    }
    public ErrorType Error;
    public string ErrorMessage;

    public List<LootItem> Result;
    /// <summary>
    /// Balances after the box operation; OpenMatchCrate applies cash only when it is above zero,
    /// while PurchaseLootBox applies gold when it is zero or more.
    /// </summary>
    public BalanceData Balance;
}

[System.Serializable]
public class BalanceData {
    public int cash;
    public int gold;
}

/// <summary>
/// Shape of the UpdateMatchStatistics reply; Balance is the new cash total, which
/// UpdatePlayerStatistics compares with local Cash and then adopts.
/// </summary>
[System.Serializable]
public class StatsUpdateData {
    public enum ErrorType {
        None,
        NotFound,
        InsufficientFunds,
        InsufficientLevel,
        WrongParameter = 10
    }
    public ErrorType Error;
    public string ErrorMessage;
    public StatsResult Result;
    public int Balance;
}

/// <summary>
/// Holds the refreshed player statistics for HandleStatLoad, the new XP of the selected primary and
/// secondary weapons, and a crate type that AddMatchCrate ignores when null or empty.
/// </summary>
[System.Serializable]
public class StatsResult {
    public PlayFab.ClientModels.GetPlayerStatisticsResult playerStatistics;
    public int primaryWeaponXP;
    public int secondaryWeaponXP;
    public string CrateType;
}

[System.Serializable]
public class LootItem {
    public string ID, ItemInstanceId;
    public int Amount;
}

/// <summary>
/// Snapshot written by GetPlayerStatData; Level is derived from XP at that moment rather than
/// stored.
/// </summary>
[System.Serializable]
public class PlayerStatData {
    public int Level;
    public int XP;
    public int KillCount;
    public int DeathCount;
}

/// <summary>
/// Stored as JSON under the PlayerPrefs key "PlayerPrefsUser" only after the custom ID link
/// succeeds.
/// </summary>
[System.Serializable]
public class PlayerPrefsUser {
    public string username;
    public string savedID;
}

/// <summary>
/// Plain-int copy of PlayerMatchStatData, built by ToPlayerMatchStatData and serialized as the data
/// parameter sent to UpdateMatchStatistics.
/// </summary>
[System.Serializable]
public class _PlayerMatchStatData_ {
    public int killCount = 0; //Increase when player kills using your primary or secondary weapon
    public int assist = 0; //Increase when player assist someone in the match
    public int assistScore = 0; //Increase your match xp by this score when even someone kills
    public int deathCount = 0; //Increase when you killed
    public int playerScore = 0; //Increase base 100 score when you kill someone
    public int pKillCount = 0; //How much time you killed with your primary weapon
    public int pHeadShotCount = 0; //How much time you killed with primary using headshot
    public int sKillCount = 0; //How much time you killed with your secondary weapon
    public int sHeadShotCount = 0; //How much tume you killed with your secondary using headshot
    /// <summary>
    /// 1 for a win, 0 otherwise, as set by MatchEnded.
    /// </summary>
    public int WinFlag = 0;
    public int MatchTime = 0;
}

/// <summary>
/// Live per-match counters held as ObscuredInt; InitiliazedLoad and ClearStatData replace the whole
/// object to reset it.
/// </summary>
[System.Serializable]
public class PlayerMatchStatData {
    public ObscuredInt killCount = 0; //Increase when player kills using your primary or secondary weapon
    public ObscuredInt assist = 0; //Increase when player assist someone in the match
    public ObscuredInt assistScore = 0; //Increase your match xp by this score when even someone kills
    public ObscuredInt deathCount = 0; //Increase when you killed
    public ObscuredInt playerScore = 0; //Increase base 100 score when you kill someone
    public ObscuredInt pKillCount = 0; //How much time you killed with your primary weapon
    public ObscuredInt pHeadShotCount = 0; //How much time you killed with primary using headshot
    public ObscuredInt sKillCount = 0; //How much time you killed with your secondary weapon
    public ObscuredInt sHeadShotCount = 0; //How much tume you killed with your secondary using headshot
    public ObscuredInt WinFlag = 0;
    /// <summary>
    /// Holds the whole-second Time.time of MatchStarted until MatchEnded replaces it with the
    /// elapsed seconds.
    /// </summary>
    public ObscuredInt MatchTime = 0;

    /// <summary>
    /// Each ObscuredInt is converted to int implicitly, so the result holds plain values that
    /// JsonUtility can write.
    /// </summary>
    public _PlayerMatchStatData_ ToPlayerMatchStatData() {
        return new _PlayerMatchStatData_() {
            killCount = this.killCount,
            assist = this.assist,
            assistScore = this.assistScore,
            deathCount = this.deathCount,
            MatchTime = this.MatchTime,
            playerScore = this.playerScore,
            pHeadShotCount = this.pHeadShotCount,
            pKillCount = this.pKillCount,
            sHeadShotCount = this.sHeadShotCount,
            sKillCount = this.sKillCount,
            WinFlag = this.WinFlag

        };
    }
}

[System.Serializable]
public class GraphicProfile
{
    public int resolutionIndex;
    public int TextureQuality;
    public int gameQuality;
}

public class UserManager : Singleton<UserManager>
{
    /// <summary>
    /// Currency codes used throughout: "GO" is Gold and "CA" is Cash.
    /// </summary>
    [HeaderAttribute("Virtual Currency")]
    public ObscuredInt Gold;
    public ObscuredInt Cash;

    [HeaderAttribute("Player Stats")]
    [SpaceAttribute(5)]
    public ObscuredInt XP;
    public ObscuredInt KillCount;
    public ObscuredInt DeathCount;

    [SpaceAttribute(5)]
    [HeaderAttribute("User settings")]
    public List<Vector2> resolutionList;
    /// <summary>
    /// Presets indexed by SetGraphicProfile, each giving a resolution index, a texture limit and a
    /// quality level.
    /// </summary>
    public List<GraphicProfile> allProfile;

    public PlayerMatchStatData playerMatchStatData;
    /// <summary>
    /// Set to true by SaveUserToPlayerPrefs.
    /// </summary>
    public ObscuredBool playfabAccount;

    /// <summary>
    /// Computed from XP on every read through GetLevelForExperience.
    /// </summary>
    [ShowInInspector]
    public ObscuredInt Level { get { return GetLevelForExperience(XP); } }

    [HeaderAttribute("Match Crate")]
    [SpaceAttribute(5)]
    public string[] matchCrates = new string[4];

    public static ObscuredBool isGuestAccount = false;
    public static ObscuredBool isNewAccount = false;
    public static ObscuredBool isCheater = true;


    public enum AdType {
        DoublePoints, RewardRequest
    }

    public enum LootBox {
        massive_box, epic_box, legendary_box
    }

    private AdType displayAdType = AdType.RewardRequest;

    /// <summary>
    /// The raw statistics list last given to HandleStatLoad.
    /// </summary>
    public List<PlayFab.ClientModels.StatisticValue> statisticsValue { get; private set; }
    public List<PlayFab.ClientModels.PlayerLeaderboardEntry> playerLeaderboard { get; private set; }

    /// <summary>
    /// Empty unless SetAsGuest(true) generated a name.
    /// </summary>
    private string guestUsername = string.Empty;

    /// <summary>
    /// Prefers the generated guest name, then the title display name, then the account username
    /// when the display name is null or empty.
    /// </summary>
    public string username {
        get {
            if (!string.IsNullOrEmpty(guestUsername)) {
                return guestUsername;
            }

            if (string.IsNullOrEmpty(NetworkConnector.AccountInfo.TitleInfo.DisplayName)) {
                return NetworkConnector.AccountInfo.Username;
            }
            return NetworkConnector.AccountInfo.TitleInfo.DisplayName;
        }
    }

    /// <summary>
    /// Subscribers get the currency code and the new total, not the amount changed.
    /// </summary>
    public delegate void UpdateCurrency(string currency, int amount);
    public event UpdateCurrency onUpdateCurrency;

    /// <summary>
    /// Inspector button that logs the current match statistics as JSON.
    /// </summary>
    [Button("GenerateStats")]
    private void GenerateStates() {

        Debug.Log(JsonUtility.ToJson(playerMatchStatData));

    }

    /// <summary>
    /// Records the count so it can tell whether either AddResolution call added anything; offset 2
    /// then 1 appends the second-to-last and then the last entry of Screen.resolutions.
    /// </summary>
    protected override void SingletonAwake() {
        int resolutionListCount = resolutionList.Count;
        AddResolution(2);
        AddResolution(1);

        // When neither entry could be added, the current screen resolution is used so the list
        // still gains an entry.
        if (resolutionList.Count == resolutionListCount) {
            resolutionList.Add(new Vector2(Screen.currentResolution.width, Screen.currentResolution.height));
        }
    }

    private void AddResolution(int offset) {
        var resolutions = Screen.resolutions;
        // With fewer entries than the offset the index goes below zero and throws; the catch skips
        // that entry, so one available resolution yields one addition.
        try {
            resolutionList.Add(new Vector2(resolutions[resolutions.Length - offset].width, resolutions[resolutions.Length - offset].height));

        } catch {
            Debug.Log("Failed to add resolution");
        }
    }

    /// <summary>
    /// Zeroes the lifetime stats and starts fresh match data; currency is left as it is.
    /// </summary>
    public void InitiliazedLoad() {

        XP = 0;
        KillCount = 0;
        DeathCount = 0;

        playerMatchStatData = new PlayerMatchStatData();
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper one, giving names from player_1000 to
    /// player_9999; passing false clears the name so username falls back to account info.
    /// </summary>
    public void SetAsGuest(bool set) {
        isGuestAccount = set;

        guestUsername = set ? "player_" + UnityEngine.Random.Range(1000, 10000).ToString() : string.Empty;
    }

    /// <summary>
    /// Any code other than "CA" or "GO" returns false.
    /// </summary>
    public bool canBuy(string currency, int amount) {
        switch (currency) {
            case "CA":
                return Cash >= amount;
            case "GO":
                return Gold >= amount;
            default:
                return false;
        }
    }

    /// <summary>
    /// Subtracts locally without checking the balance, and any code other than "GO" is taken as
    /// cash.
    /// </summary>
    public void RemoveCurrency(string currency, int amount) {
        if (currency == "GO") {
            LocalRemoveGold(amount);
        } else {
            LocalRemoveCash(amount);
        }
    }

    private void LocalRemoveGold(int amount) {

        Gold -= amount;

        if (onUpdateCurrency != null) {
            onUpdateCurrency("GO", Gold);
        }
    }

    private void LocalRemoveCash(int amount) {
        Cash -= amount;

        if (onUpdateCurrency != null) {
            onUpdateCurrency("CA", Cash);
        }
    }

    /// <summary>
    /// Same dispatch as RemoveCurrency: anything other than "GO" adds to Cash.
    /// </summary>
    public void AddCurrency(string currency, int amount) {
        if (currency == "GO") {
            LocalAddGold(amount);
        } else {
            LocalAddCash(amount);
        }
    }

    private void LocalAddGold(int amount) {

        Gold += amount;

        if (onUpdateCurrency != null) {
            onUpdateCurrency("GO", Gold);
        }
    }

    private void LocalAddCash(int amount) {

        Cash += amount;

        if (onUpdateCurrency != null) {
            onUpdateCurrency("CA", Cash);
        }
    }

    /// <summary>
    /// Sets an absolute balance; here only "CA" means cash and every other code means gold, the
    /// reverse default of AddCurrency and RemoveCurrency.
    /// </summary>
    public void UpdateLocalCurrency(string currencyType, int newAmount) {
        if (currencyType == "CA") {
            updateCash(newAmount);
        } else {
            updateGold(newAmount);
        }
    }

    /// <summary>
    /// The early return keeps onUpdateCurrency from firing when the server value equals the local
    /// one.
    /// </summary>
    public void updateGold(int amount) {

        if (Gold == amount) {
            return;
        }

        Gold = amount;

        if (onUpdateCurrency != null) {
            onUpdateCurrency("GO", Gold);
        }

    }

    public void updateCash(int amount) {

        if (Cash == amount) {
            return;
        }

        Cash = amount;

        if (onUpdateCurrency != null) {
            onUpdateCurrency("CA", Cash);
        }
    }

    /// <summary>
    /// Any code other than "CA" returns Gold.
    /// </summary>
    public int GetCurrency(string currency) {
        if (currency == "CA") {
            return Cash;
        } else {
            return Gold;
        }
    }

    public string GetPlayerStatData() {
        PlayerStatData temp = new PlayerStatData {

            XP = XP,
            KillCount = KillCount,
            DeathCount = DeathCount,
            Level = Level
        };

        return JsonUtility.ToJson(temp);
    }

    /// <summary>
    /// Statistics named XP, KILLS and DEATH are copied; other names are ignored, and one missing
    /// from a non-empty list keeps its previous value. An empty list zeroes all three.
    /// </summary>
    public void HandleStatLoad(GetPlayerStatisticsResult result) {
        if (result.Statistics.Count > 0) {
            for (int i = 0; i < result.Statistics.Count; i++) {
                switch (result.Statistics[i].StatisticName) {
                    case "XP":
                        XP = result.Statistics[i].Value;
                        break;
                    case "KILLS":
                        KillCount = result.Statistics[i].Value;
                        break;
                    case "DEATH":
                        DeathCount = result.Statistics[i].Value;
                        break;
                }
            }
        } else {
            XP = 0;
            KillCount = 0;
            DeathCount = 0;
        }

        statisticsValue = result.Statistics;
    }

    /// <summary>
    /// Forwards to NetworkConnector; results are stored only when a caller passes them to
    /// LoadLeaderBoard.
    /// </summary>
    public void GetLeaderBoard(Action<GetLeaderboardAroundPlayerResult> successMethod, Action<PlayFabError> failureMethod) {
        NetworkConnector.GetInstance().GetLeaderBoardAroundPlayer(successMethod, failureMethod);
    }

    public void LoadLeaderBoard(List<PlayFab.ClientModels.PlayerLeaderboardEntry> playerLeaderboardEntry) {
        playerLeaderboard = playerLeaderboardEntry;   
    }

    /// <summary>
    /// Comparison for sorting by StatValue, highest first: StatValues of 500 and 300 give -200, so
    /// user1 sorts before user2.
    /// </summary>
    public static int GetSortPlayerByXP(PlayFab.ClientModels.PlayerLeaderboardEntry user1, PlayFab.ClientModels.PlayerLeaderboardEntry user2) {
        return user2.StatValue - user1.StatValue;        
    }

    /// <summary>
    /// Inverse of the level curve: level L starts at 500·L·(L−1) XP. For 1000 XP, 1000/125 + 1 = 9,
    /// √9 = 3, (1 + 3)/2 = 2, so level 2; 0 XP gives level 1 and 3000 XP gives level 3.
    /// </summary>
    public static int GetLevelForExperience(int xp) {
        return Mathf.FloorToInt((1f + Mathf.Sqrt(xp / 125f + 1f)) / 2f);
    }

    #region Level Progress
    /// <summary>
    /// Builds C(n, m) as a running float product truncated to int; C(3, 2) is 3/1 · 2/2 = 3, C(1,
    /// 2) is 0, and m of 0 or less returns 1.
    /// </summary>
    protected virtual int Combinations(int n, int m) {
        //The below algorithm calculates the Binomial Coefficient
        //https://en.wikipedia.org/wiki/Binomial_coefficient
        float result = 1;
        for (int i = 0; i < m; ++i) {
            result *= (float)(n - i) / (i + 1);
        }
        return (int)result;
    }

    /// <summary>
    /// Equals 500·L·(L+1), the XP at which level L ends: 1000 for level 1 and 3000 for level 2,
    /// matching GetLevelForExperience.
    /// </summary>
    public virtual int XpRequiredForNextLevel() {
        return (1000 * (Level + Combinations(Level, 2)));
    }
    public virtual int XpRequiredForNextLevel(int _Level) {
        return (1000 * (_Level + Combinations(_Level, 2)));
    }

    /// <summary>
    /// Passing -1 for level means the current Level. This returns the fraction of the level's XP
    /// band reached, with addedXp previewing a gain. For XP 2000 at level 2, (2000 − 1000)/(3000 −
    /// 1000) = 0.5. The result passes 1 once the gain crosses into the next level.
    /// </summary>
    public float GetXpRequiredForNextLevelPercent(int addedXp = 0, int level = -1) {
        level = level == -1 ? (int)Level : level;
        float neededXp = XP + addedXp - XpRequiredForNextLevel(level - 1);
        // For level 1 the lower bound XpRequiredForNextLevel(0) is 0, so the band is 0 to 1000.
        float levelXpRange = XpRequiredForNextLevel(level) - XpRequiredForNextLevel(level - 1);
        return neededXp / levelXpRange;
    }

    /// <summary>
    /// Same band fraction as above, but for a given XP and level instead of the player's own.
    /// </summary>
    public float GetXpPercentage(int currentXp = 0, int playerlevel = 0) {
        float neededXp = currentXp - XpRequiredForNextLevel(playerlevel - 1);
        float levelXpRange = XpRequiredForNextLevel(playerlevel) - XpRequiredForNextLevel(playerlevel - 1);
        return neededXp / levelXpRange;
    }

    /// <summary>
    /// Weapons use the same XP curve as the player level.
    /// </summary>
    public float GetXpRequiredForNextWeaponLevelPercent(int xp = 0, int level = 0) {
        float neededXp = xp - XpRequiredForNextLevel(level - 1);
        float levelXpRange = XpRequiredForNextLevel(level) - XpRequiredForNextLevel(level - 1);
        return neededXp / levelXpRange;
    }
    #endregion
    #region Player Match Data

    /// <summary>
    /// Needs playerMatchStatData to exist; it stores the start time in MatchTime.
    /// </summary>
    public void MatchStarted() {

        this.playerMatchStatData.MatchTime = (int)Time.time;
        this.playerMatchStatData.WinFlag = 0;
    }

    public void MatchEnded(bool won) {
        // Turns the stored start into a duration: starting at 120 s and ending at 420 s leaves
        // 300.
        this.playerMatchStatData.MatchTime = (int)Time.time - this.playerMatchStatData.MatchTime;
        this.playerMatchStatData.WinFlag = won ? 1 : 0;
        Debug.Log("In Game Time: "+ playerMatchStatData.MatchTime + "|| Win: " + playerMatchStatData.WinFlag);
    }

    public void ClearStatData() {
        this.playerMatchStatData = new PlayerMatchStatData();
    }

    public void AddScore(int amount) {
        this.playerMatchStatData.playerScore += amount;
    }

    //weapon index 0 = primary, any other index = secondary
    public void AddPlayerKill(int weaponIndex, bool headShot) {
        this.playerMatchStatData.killCount++;

        if (weaponIndex == 0) {
            this.playerMatchStatData.pKillCount++;
            this.playerMatchStatData.pHeadShotCount += (headShot ? 1 : 0);
        } else {
            this.playerMatchStatData.sKillCount++;
            this.playerMatchStatData.sHeadShotCount += (headShot ? 1 : 0);
        }

        // Every kill also adds 100 to playerScore, whichever weapon is used and whether or not it
        // was a headshot.
        this.playerMatchStatData.playerScore += 100;
    }

    /// <summary>
    /// Counts the assist and adds the caller's score for it.
    /// </summary>
    public void AddPlayerAssit(int assitScore) {
        this.playerMatchStatData.assist++;
        this.playerMatchStatData.assistScore += assitScore;
    }

    public void AddPlayerDeath() {
        this.playerMatchStatData.deathCount++;
    }

    /// <summary>
    /// Returns without calling either callback for guest accounts or when there is no match data.
    /// The request sends the match JSON and the instance IDs of both selected weapons.
    /// </summary>
    public void UpdatePlayerStatistics(Action<StatsUpdateData, PlayerMatchStatData, int> successMethod, Action<PlayFabError> failureMethod) {
        if (this.playerMatchStatData == null || isGuestAccount) {
            return;
        }

        string stringPlayerMatchStatData = JsonUtility.ToJson(playerMatchStatData.ToPlayerMatchStatData());

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest {
            FunctionName = "UpdateMatchStatistics",
            FunctionParameter = new {
                data = stringPlayerMatchStatData,
                primaryUID = WeaponManager.GetInstance().GetSelectedWeapon(true).instanceID,
                secondaryUID = WeaponManager.GetInstance().GetSelectedWeapon(false).instanceID,
            }
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            // Cloud Script errors arrive inside a successful HTTP reply, so they are passed on as
            // a PlayFabError with HttpCode 200.
            if (result.Error != null) {
                if (failureMethod != null) {
                    failureMethod(new PlayFabError { HttpCode = 200, ErrorMessage = result.Error.Message });
                }
                return;
            }
            StatsUpdateData statsData = JsonUtility.FromJson<StatsUpdateData>(result.FunctionResult.ToString());

            // Computed before updateCash runs, so it is the cash change: local 500 and server 650
            // give 150.
            int diff = Mathf.Abs(statsData.Balance - Cash);
            // The copy and the diff are handed over before ClearStatData, so the caller still sees
            // this match's numbers after the live data is reset.
            successMethod(statsData, MainUtilities.DeepCopy<PlayerMatchStatData>(this.playerMatchStatData), diff);

            this.ClearStatData();


            this.HandleStatLoad(statsData.Result.playerStatistics);
            WeaponManager.GetInstance().GetSelectedWeapon(true).weaponXP = statsData.Result.primaryWeaponXP;
            WeaponManager.GetInstance().GetSelectedWeapon(false).weaponXP = statsData.Result.secondaryWeaponXP;

            updateCash(statsData.Balance);
            // Called last, after the stats, weapon XP and cash from the same reply are applied.
            AddMatchCrate(statsData.Result.CrateType);
        }, error => {
            // HttpCode 0 is treated as lost connection, and failureMethod is not called in that
            // case.
            if (error.HttpCode == 0) {
                NetworkConnector.GetInstance().LostConnection();
                return;
            }
            if (failureMethod != null) {
                failureMethod(error);
            }

        }, null, null);
    }

    /// <summary>
    /// Puts the crate in the first null or empty slot; when all four are filled it is not stored.
    /// </summary>
    private void AddMatchCrate(string crateType) {
        if (!string.IsNullOrEmpty(crateType)) {
            for (int i = 0; i < matchCrates.Length; i++) {
                if (string.IsNullOrEmpty(matchCrates[i])) {
                    matchCrates[i] = crateType;
                    break;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Zeroes both currencies and resets the flags; stats and the guest name stay as they are.
    /// </summary>
    public void Logout() {
        Gold = 0;
        Cash = 0;
        isCheater = true;
        isNewAccount = false;
    }

    public void SaveUserToPlayerPrefs(string username) {

        // The password is not kept: a new id linked to the account logs the next start in.
        string savedID = Guid.NewGuid().ToString("N");
        // ForceLink = true asks PlayFab to link the ID even if it is linked to another account;
        // PlayerPrefs is written only in the success callback.
        PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest { CustomId = savedID, ForceLink = true }, result => {
            PlayerPrefsUser temp = new PlayerPrefsUser {
                username = username,
                savedID = savedID
            };

            PlayerPrefs.SetString("PlayerPrefsUser", JsonUtility.ToJson(temp));
        }, error => Debug.Log(error.ErrorMessage));

        // Set right away, without waiting for the link result.
        playfabAccount = true;
    }

    /// <summary>
    /// The coroutine saves the profile index at the end of the frame even when the index is outside
    /// allProfile, which makes the method return early.
    /// </summary>
    public void SetGraphicProfile(int index) {

        StartCoroutine(GraphicProfile_Save(index));

        if (index >= allProfile.Count) {
            return;
        }
        GraphicProfile profile = allProfile[index];

        // Each value is stored before UpdateSettings runs, because UpdateSettings reads it back
        // from PlayerPrefs.
        PlayerPrefs.SetInt("Resolution", profile.resolutionIndex);
        UpdateSettings("Resolution");

        PlayerPrefs.SetInt("TextureSampler", profile.TextureQuality);
        UpdateSettings("TextureSampler");

        PlayerPrefs.SetInt("Quality", profile.gameQuality);
        UpdateSettings("Quality");
    }

    private IEnumerator GraphicProfile_Save(int index) {
        yield return new WaitForEndOfFrame();
        PlayerPrefs.SetInt("GraphicProfile", index);
    }


    /// <summary>
    /// Applies only the setting named, reading its value from PlayerPrefs; the resolution is set
    /// full screen from resolutionList at the stored index.
    /// </summary>
    public void UpdateSettings(string name) {
        if (name == "Resolution") {
            Screen.SetResolution((int)resolutionList[PlayerPrefs.GetInt("Resolution")].x, (int)resolutionList[PlayerPrefs.GetInt("Resolution")].y, true);
        }

        if (name == "TextureSampler") {
            // Texture mip levels to skip: 0 keeps full size, 1 halves it.
            QualitySettings.masterTextureLimit = PlayerPrefs.GetInt("TextureSampler");
        }

        if (name == "Quality") {

            // Indexed by quality level, so only levels 0 to 3 have entries: level 0 gets 30 fps
            // with vSync 2, levels 1 to 3 get 60 fps with vSync 1.
            int[] targetFPS = { 30, 60, 60, 60 };
            int[] vSyncCount = { 2, 1, 1, 1 };

            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality"), false);
            Application.targetFrameRate = targetFPS[PlayerPrefs.GetInt("Quality")];
            QualitySettings.vSyncCount = vSyncCount[PlayerPrefs.GetInt("Quality")];

            // Runs after the frame rate changes.
            RougeGameManager.GetInstance().SetFixedTimeStep();
        }
    }

    /// <summary>
    /// Only a finished "rewardedVideo" ad calls success; a skipped or failed ad, or one that is not
    /// ready, calls failed when given.
    /// </summary>
    public void ShowRewardedAd(System.Action success, System.Action failed = null) {
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions {
                resultCallback = result => {
                    switch (result) {
                        case ShowResult.Finished:
                            Debug.Log("The ad was successfully shown.");
                            success?.Invoke();
                            break;
                        case ShowResult.Skipped:
                            Debug.Log("The ad was skipped before reaching the end.");
                            failed?.Invoke();
                            break;
                        case ShowResult.Failed:
                            Debug.LogError("The ad failed to be shown.");
                            failed?.Invoke();
                            break;
                    }
                }
            };
            Advertisement.Show("rewardedVideo", options);
        } else {
            Debug.LogError("The ad failed to be shown.");
            failed?.Invoke();
        }
    }

    /// <summary>
    /// Logs the result only; it invokes no callbacks.
    /// </summary>
    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Fills the four slots in order from the server list; extra entries are dropped and missing
    /// ones become empty strings.
    /// </summary>
    public void HandleMatchCrateData(LoadUserData.CrateUserData crateData) {

        for (int i = 0; i < matchCrates.Length; i++) {
            matchCrates[i] = crateData.crates.Count > i ? crateData.crates[i] : string.Empty;
        }

    }

    /// <summary>
    /// index must be 0 to 3. An empty slot fails at once with "ID is null" and sends no request.
    /// </summary>
    public void OpenMatchCrate(int index, Action<LootBoxItem> successMethod, Action<PlayFabError> failureMethod) {


        string tempCrateType = matchCrates[index];

        if (string.IsNullOrEmpty(tempCrateType)) {
            PlayFabError temp = new PlayFabError();
            temp.ErrorMessage = "ID is null";
            if (failureMethod != null) {
                failureMethod(temp);
            }
            return;
        }

        var request = new ExecuteCloudScriptRequest {
            FunctionName = "OpenMatchCrate",
            FunctionParameter = new {
                id = tempCrateType
            }
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            LootBoxItem cratePurchaseOption = JsonUtility.FromJson<LootBoxItem>(result.FunctionResult.ToString());
            if (cratePurchaseOption.Error != LootBoxItem.ErrorType.None) {
                Debug.Log(cratePurchaseOption.Error);


                PlayFabError temp = new PlayFabError();
                temp.Error = PlayFabErrorCode.InsufficientFunds;
                if (failureMethod != null) {
                    failureMethod(temp);
                }
            } else {
                // Clears the opened slot, then moves each later non-empty entry into the earliest
                // empty one: opening index 1 of [A, B, C, ""] gives [A, C, "", ""]. The check
                // compares with string.Empty, so a null slot is neither filled nor moved.
                matchCrates[index] = string.Empty;

                for (int i = 0; i < matchCrates.Length; i++) {
                    for (int x = i; x < matchCrates.Length; x++) {
                        if (matchCrates[i] == string.Empty && matchCrates[x] != string.Empty) {
                            matchCrates[i] = matchCrates[x];
                            matchCrates[x] = string.Empty;
                        }
                    }
                }

                // The cash sync runs after successMethod, so the callback still sees the old Cash.
                successMethod(cratePurchaseOption);

                if (cratePurchaseOption.Balance.cash > 0) {
                    Debug.Log(Cash + " = new cash = " + cratePurchaseOption.Balance.cash);
                    UpdateLocalCurrency("CA", cratePurchaseOption.Balance.cash);
                }
            }
        }, error => {
            if (error.HttpCode == 0) {
                NetworkConnector.GetInstance().LostConnection();
                return;
            }
            if (failureMethod != null) {
                failureMethod(error);
            }
        }, null, null);
    }

    /// <summary>
    /// The crate id sent is the enum name, for example "epic_box".
    /// </summary>
    public void PurchaseLootBox(LootBox lootBox, Action<LootBoxItem> successMethod, Action<PlayFabError> failureMethod) {
        var request = new ExecuteCloudScriptRequest {
            FunctionName = "PurchaseLootBox",
            FunctionParameter = new {
                id = lootBox.ToString()
            }
        };

        Debug.Log(lootBox);

        PlayFabClientAPI.ExecuteCloudScript(request, result => {

            Debug.Log(result.FunctionResult);

            LootBoxItem cratePurchaseOption = JsonUtility.FromJson<LootBoxItem>(result.FunctionResult.ToString());
            if (cratePurchaseOption.Error != LootBoxItem.ErrorType.None) {
                Debug.Log(cratePurchaseOption.Error);


                PlayFabError temp = new PlayFabError();
                temp.Error = PlayFabErrorCode.InsufficientFunds;
                if (failureMethod != null) {
                    failureMethod(temp);
                }
            } else {
                Debug.Log("Old gold: " + Gold);
                successMethod(cratePurchaseOption);

                // Cash is only logged here; only gold is applied from this reply.
                if (cratePurchaseOption.Balance.cash > 0) {
                    Debug.Log(Cash + " = new cash = " + cratePurchaseOption.Balance.cash);
                }

                if (cratePurchaseOption.Balance.gold >= 0) {
                    Debug.Log(Gold + " = new gold = " + cratePurchaseOption.Balance.gold);
                    UpdateLocalCurrency("GO", cratePurchaseOption.Balance.gold);
                }
            }
        }, error => {
            if (error.HttpCode == 0) {
                NetworkConnector.GetInstance().LostConnection();
                return;
            }
            if (failureMethod != null) {
                failureMethod(error);
            }
        }, null, null);
    }

    /// <summary>
    /// Sets the contact email on the PlayFab account; a HttpCode 0 error reports lost connection
    /// without calling failure.
    /// </summary>
    public void LinkUserEmail(string emailAddress, Action success, Action<string> failure) {
        var request = new AddOrUpdateContactEmailRequest {
            EmailAddress = emailAddress
        };

        PlayFabClientAPI.AddOrUpdateContactEmail(request, result => {
            if (success != null) {
                success();
            }
        }, error => {
            if (error.HttpCode == 0) {
                NetworkConnector.GetInstance().LostConnection();
                return;
            }
            if (failure != null) {
                failure(error.ErrorMessage);
            }
        }, null, null);
    }
}

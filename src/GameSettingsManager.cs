using System;
using UnityEngine;

/// <summary>
/// The game's tunable settings (send rates, spawning, starting health) and the settings of each game mode
/// (match length, score limit, room size...). They come from the title data "RogueGameSettings"; the inspector
/// values are the defaults until it is loaded.
/// </summary>
public class GameSettingsManager : Singleton<GameSettingsManager>
{
    public GameSettings gameSettings = new GameSettings();

    public GameModeSettings gameModeSettings = new GameModeSettings();

    /// <summary>
    /// Everything this manager holds, in the form the title data "RogueGameSettings" stores it.
    /// </summary>
    public RogueGameSettings gameSetting
    {
        get
        {
            return new RogueGameSettings() { gameSettings = gameSettings, gameModeSettings = gameModeSettings };
        }
    }

    /// <summary>
    /// Takes the settings from the title data "RogueGameSettings" (the JSON of <see cref="gameSetting"/>).
    /// Without the title data (null) or with a part missing from it, the current values stay.
    /// </summary>
    public void LoadTitleData(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            Debug.Log("No game settings in the title data, keeping the defaults");
            return;
        }

        RogueGameSettings settings = JsonUtility.FromJson<RogueGameSettings>(json);
        if (settings.gameSettings != null)
        {
            gameSettings = settings.gameSettings;
        }
        if (settings.gameModeSettings != null)
        {
            gameModeSettings = settings.gameModeSettings;
        }
        Debug.Log("Game settings loaded");
    }

    public int getMatchMaxPlayers(RougeGameManager.GameMode gameMode)
    {
        switch (gameMode)
        {
            case RougeGameManager.GameMode.TeamDeathMatch:
                return gameModeSettings.teamDeathMatchSettings.MaxPlayer;
            case RougeGameManager.GameMode.CapturePoint:
                return gameModeSettings.capturePointMatchSettings.MaxPlayer;
            default:
                return gameModeSettings.freeForAllMatchSettings.MaxPlayer;
        }
    }

    [Serializable]
    public class RogueGameSettings
    {
        public GameSettings gameSettings;
        public GameModeSettings gameModeSettings;
    }

    [Serializable]
    public class GameSettings
    {
        /// <summary>Photon send rate of a client in a match.</summary>
        public int clientSendRate = 10;
        /// <summary>Photon send rate of the master client in a match.</summary>
        public int masterClientSendrate = 15;
        /// <summary>In team modes a player may respawn beside a living teammate.</summary>
        public bool spawnOnTeamMember = true;
        /// <summary>A player's health at spawn and respawn.</summary>
        public int playerHealth = PropertiesKeys.PlayerHealth;
    }

    [Serializable]
    public class GameModeSettings
    {
        public MatchSettings freeForAllMatchSettings = new MatchSettings() { MatchLength = 300, MaxScore = 1500, MaxPlayer = 8 };
        public MatchSettings teamDeathMatchSettings = new MatchSettings() { MatchLength = 300, MaxScore = 20, MaxPlayer = 10 };
        public CapturePointMatchSettings capturePointMatchSettings = new CapturePointMatchSettings() { MatchLength = 420, MaxScore = 200, MaxPlayer = 10 };
    }

    [Serializable]
    public class MatchSettings
    {
        /// <summary>Seconds a match lasts.</summary>
        public int MatchLength;
        /// <summary>The score that ends the match (free for all: a player's score; team modes: a team's score).</summary>
        public int MaxScore;
        /// <summary>Players a room of this mode holds.</summary>
        public int MaxPlayer;
    }

    [Serializable]
    public class CapturePointMatchSettings : MatchSettings
    {
        /// <summary>Team score for taking a point, and for each fully held point every scoreUpdateRate seconds.</summary>
        public int captureScore = 4;
        /// <summary>Ownership one player in a zone moves each pulse (0 blue .. 100 neutral .. 200 red).</summary>
        public int ownerShipScore = 10;
        /// <summary>Seconds between zone checks.</summary>
        public float pulseRate = 1f;
        /// <summary>Seconds between held-point scoring.</summary>
        public float scoreUpdateRate = 10f;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How each character looks: its model (a prefab carrying CharacterModel) and its icon, by
/// character ID.
/// </summary>
public class CharacterViewManager : Singleton<CharacterViewManager>
{
    public List<CharacterView> characterViews = new List<CharacterView>();

    public CharacterView GetCharacterView(string characterID)
    {
        return characterViews.Find(view => view.characterID == characterID);
    }

    /// <summary>
    /// Hands the character's model prefab to onLoaded (at once: the models are held here). An
    /// unknown ID is logged and onLoaded is not called.
    /// </summary>
    public void GetCharacter(string characterID, Action<GameObject> onLoaded)
    {
        CharacterView view = GetCharacterView(characterID);
        if (view == null || view.characterPrefab == null)
        {
            Debug.LogWarning("No model for character " + characterID);
            return;
        }
        onLoaded(view.characterPrefab);
    }

    public Sprite GetCharacterIconSprite(string characterID)
    {
        CharacterView view = GetCharacterView(characterID);
        return view == null ? null : view.icon;
    }

    [Serializable]
    public class CharacterView
    {
        public string characterID;
        public GameObject characterPrefab;
        public Sprite icon;
    }
}

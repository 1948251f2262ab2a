/*
 * Central lookup for UI sound clips in three categories: tab buttons, buttons and activities.
 * Inspector lists pair each type with a clip. SingletonAwake copies them into dictionaries and
 * then clears the lists. The getters return the clip for a type, or fall back to that category's
 * Default entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISoundFx : Singleton<UISoundFx>
{
	//Button fx sound
	public enum TabButtonSoundType
	{
		Default = 0,
		Character,
		Weapon,
		Leave,
		Fail
	}
	
	//Button fx sound
	public enum ButtonSoundType
	{
		Default = 0,
		Tab,
		Loud,
		Slow,
	}
	
	public enum ActivitySoundType
	{
		Default = 0,
		Select,
		SelectCharacter,
		SelectWeapon,
		DefaultBought,
		CharacterBought,
		WeaponBought,
		Achieve,
		TryBuy,
		BuyFail,
		LootDrop,
		LootOpen,
		CardFlip
	}
	
	/// <summary>
	/// Serializable so each pairing shows up as an editable row in the inspector lists below.
	/// </summary>
	[System.Serializable]
	public class TabButtonSound
	{
		public TabButtonSoundType soundType;
		public AudioClip audioClip;
	}
	
	[System.Serializable]
	public class ButtonSound
	{
		public ButtonSoundType soundType;
		public AudioClip audioClip;
	}
	
	[System.Serializable]
	public class ActivitySound
	{
		public ActivitySoundType soundType;
		public AudioClip audioClip;
	}
	
	public List<TabButtonSound> allTabButtonSound;
	public List<ButtonSound> allButtonSound;
	public List<ActivitySound> allActivitySound;
	
	/// <summary>
	/// Empty until SingletonAwake runs; after that, they hold the only copy of the configured
	/// clips.
	/// </summary>
	public Dictionary<TabButtonSoundType, AudioClip> _allTabButtonSound;
	public Dictionary<ButtonSoundType, AudioClip> _allButtonSound;
	public Dictionary<ActivitySoundType, AudioClip> _allActivitySound;
	
	protected override void SingletonAwake()
	{
		_allTabButtonSound = new Dictionary<TabButtonSoundType, AudioClip>();
		_allButtonSound = new Dictionary<ButtonSoundType, AudioClip>();
		_allActivitySound = new Dictionary<ActivitySoundType, AudioClip>();
		
		// A type listed twice makes Dictionary.Add throw ArgumentException, which stops the rest
		// of the setup.
		for (int i = 0; i < allTabButtonSound.Count; i++)
		{
            _allTabButtonSound.Add(allTabButtonSound[i].soundType, allTabButtonSound[i].audioClip);
        }

		for (int i = 0; i < allButtonSound.Count; i++)
		{
            _allButtonSound.Add(allButtonSound[i].soundType, allButtonSound[i].audioClip);
        }

		for (int i = 0; i < allActivitySound.Count; i++)
		{
            _allActivitySound.Add(allActivitySound[i].soundType, allActivitySound[i].audioClip);
        }
		
		allTabButtonSound.Clear();
		allButtonSound.Clear();
		allActivitySound.Clear();
	}

    /// <summary>
    /// For example, an unconfigured Weapon tab type returns the Default tab clip. If Default is
    /// missing as well, the indexer throws KeyNotFoundException. The other two getters follow the
    /// same rule.
    /// </summary>
    public AudioClip GetTabSound(TabButtonSoundType soundType)
    {
		if(_allTabButtonSound.ContainsKey(soundType))
			return _allTabButtonSound[soundType]; 

		return _allTabButtonSound[TabButtonSoundType.Default];
    }

    public AudioClip GetButonSound(ButtonSoundType soundType)
    {
		if(_allButtonSound.ContainsKey(soundType))
			return _allButtonSound[soundType]; 

		return _allButtonSound[ButtonSoundType.Default];
    }

    public AudioClip GetActivitySound(ActivitySoundType soundType)
    {
		if(_allActivitySound.ContainsKey(soundType))
			return _allActivitySound[soundType];

		return _allActivitySound[ActivitySoundType.Default];
    }
}

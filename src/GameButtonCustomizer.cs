/*
 * Keeps the player's layout of on-screen control elements and the chosen hand type, saving them as
 * JSON in PlayerPrefs and restoring them on start. Start binds each UICustomizerComponent to this
 * object. Components report moves through SetUI, and LoadRigPosition or ResetUI puts them back in
 * place. Every save or load raises onSavePosition with the live list and hand type, so listeners
 * can lay out their HUD. Generate, an inspector button, captures the current anchored positions as
 * both the working list and the defaults.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;


/// <summary>
/// Wrapper object so JsonUtility, which cannot serialize a bare list at top level, can store the
/// element list.
/// </summary>
[Serializable]
public class RigElementSaveData
{
	public List<ControlRigController.RigElementData> rigElementData;
}


public class GameButtonCustomizer : Singleton<GameButtonCustomizer>, ICustomizableUIComponent
{
	public List<ControlRigController.RigElementData> defaultUIPosition;

	[Space(5.0f)] public List<ControlRigController.RigElementData> rigElementDataList;

	public List<UICustomizerComponent> allUICustomizer;

	[Space(5.0f)] public List<GameObject> handGO;

	public ChoiceSelector handSelector;

	public int defaultHandType;
	public int handType;


	public delegate void SetHUDPosition(List<ControlRigController.RigElementData> rigElementData, int handType);

	public event SetHUDPosition onSavePosition;


	// Start is called before the first frame update
	private void Start()
	{
		for (int i = 0; i < allUICustomizer.Count; i++)
		{
			allUICustomizer[i].InitComponent(this);
		}

		LoadRigPosition();
		// A second load half a second later applies the saved positions again and raises
		// onSavePosition again, reaching handlers that subscribed after this Start.
		Invoke(nameof(LoadRigPosition), .5f);
	}


	public void SetHandPosition(int _handType)
	{
		handType = _handType;

		// Only values 0 and 1 are handled; any other value hides both hand objects.
		handGO[0].SetActive(_handType == 0);
		handGO[1].SetActive(_handType == 1);

		SaveCurrentPosition();
	}


	public void SetUI(ControlRigController.RigElement rigElement, Vector2 position)
	{
		var rigData = rigElementDataList.Find(w => w.rigElement == rigElement);
		rigData.X = position.x;
		rigData.Y = position.y;

		SaveCurrentPosition();
	}

	public void SaveCurrentPosition()
	{
		RigElementSaveData rigElementSaveData = new RigElementSaveData();
		rigElementSaveData.rigElementData = MainUtilities.DeepCopy(rigElementDataList);

		PlayerPrefs.SetString("RigElementData", JsonUtility.ToJson(rigElementSaveData));
		PlayerPrefs.SetInt("RigElementHandType", handType);

		// Listeners receive the live list, not the copy that was serialized.
		onSavePosition?.Invoke(rigElementDataList, handType);
	}

	public void ResetUI()
	{
		handType = defaultHandType;
		rigElementDataList = MainUtilities.DeepCopy(defaultUIPosition);

		// SetHandPosition already saves once; the final SaveCurrentPosition saves again after the
		// positions are applied.
		SetHandPosition(handType);
		handSelector.LocalSelect(handType);

		for (int i = 0; i < rigElementDataList.Count; i++)
		{
			allUICustomizer
				.Find(w => w.rigElement == rigElementDataList[i].rigElement)
				.SetUIPosition(new Vector2(rigElementDataList[i].X, rigElementDataList[i].Y));
		}


		SaveCurrentPosition();
	}

	public void LoadRigPosition()
	{
		if (PlayerPrefs.HasKey("RigElementData"))
		{
			RigElementSaveData rigElementSaveData = new RigElementSaveData();
			rigElementSaveData =
				JsonUtility.FromJson<RigElementSaveData>(PlayerPrefs.GetString("RigElementData"));
			rigElementDataList = rigElementSaveData.rigElementData;

			// Each saved element needs a matching customizer; otherwise Find returns null and
			// SetUIPosition throws.
			for (int i = 0; i < rigElementDataList.Count; i++)
			{
				allUICustomizer
					.Find(w => w.rigElement == rigElementDataList[i].rigElement)
					.SetUIPosition(new Vector2(rigElementDataList[i].X, rigElementDataList[i].Y));
			}
		}

		// An empty saved list falls back to a deep copy of defaultUIPosition.
		if (rigElementDataList.Count < 1)
		{
			rigElementDataList = MainUtilities.DeepCopy(defaultUIPosition);
		}


		if (PlayerPrefs.HasKey("RigElementHandType"))
		{
			handType = PlayerPrefs.GetInt("RigElementHandType");

			handGO[0].SetActive(handType == 0);
			handGO[1].SetActive(handType == 1);
		}

		// Runs even without a saved hand type, so the selector shows whatever handType already
		// holds.
		handSelector.LocalSelect(handType);

		onSavePosition?.Invoke(rigElementDataList, handType);
	}

	[Button("Generate")]
	private void Generate()
	{
		rigElementDataList = new List<ControlRigController.RigElementData>();
		defaultUIPosition = new List<ControlRigController.RigElementData>();

		for (int i = 0; i < allUICustomizer.Count; i++)
		{
			ControlRigController.RigElementData rigElementData = new ControlRigController.RigElementData();
			rigElementData.rigElement = allUICustomizer[i].rigElement;
			rigElementData.X = allUICustomizer[i].GetComponent<RectTransform>().anchoredPosition.x;
			rigElementData.Y = allUICustomizer[i].GetComponent<RectTransform>().anchoredPosition.y;

			rigElementDataList.Add(rigElementData);
			// The defaults hold separate copies, so later edits to the working list leave them
			// unchanged.
			defaultUIPosition.Add(MainUtilities.DeepCopy(rigElementData));
		}

		RigElementSaveData generatedSaveData = new RigElementSaveData();
		generatedSaveData.rigElementData = rigElementDataList;

		PlayerPrefs.SetString("RigElementData", JsonUtility.ToJson(generatedSaveData));
		PlayerPrefs.SetInt("RigElementHandType", 0);
	}
}

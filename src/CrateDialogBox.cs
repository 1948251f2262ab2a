/*
 * Shows a crate-unlock dialog. ShowCrateDialog stores a callback and plays the open motions, and
 * UnlockCrate passes the chosen index to that callback. Closing plays the close motions and hides
 * the parent half a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrateDialogBox : MonoBehaviour
{
	public GameObject parentGO;
	public GameObject adGo;
	public GameObject goldGO;

	[Space(5.0f)] public List<EMOpenCloseMotion> animatedUI;

	private Action<int> cachedMethod;

	public void ShowCrateDialog(Action<int> methodToCall)
	{
		// Stops a pending delayed hide from an earlier SoftClose, which would otherwise switch off
		// the dialog that is reopening.
		CancelInvoke(nameof(HardClose));
		cachedMethod = methodToCall;
		parentGO.SetActive(true);

		for (int i = 0; i < animatedUI.Count; i++)
		{
			animatedUI[i].Open(true);
		}
	}

	public void UnlockCrate(int index)
	{
		cachedMethod?.Invoke(index);
	}

	public void Cancel()
	{
		SoftClose();
	}

	public void SoftClose()
	{
		for (int i = 0; i < animatedUI.Count; i++)
		{
			animatedUI[i].Close(true);
		}

		Invoke(nameof(HardClose), .5f);
	}

	public void HardClose()
	{
		parentGO.SetActive(false);
	}
}

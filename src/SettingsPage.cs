/*
 * Settings screen that switches between tab panels and shows either the link-account panel or the
 * account-details panel, depending on whether the user has a PlayFab account. It also handles
 * email linking, logout confirmation and wiping PlayerPrefs.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPage : Page
{
	public ChoiceSelector tabSelector;
	public List<GameObject> accountPanels;
	public List<GameObject> panels;

	[Header("Linking account")] public InputField emailInputBox;

	[Header("User account")] [Space(5.0f)] public TextMeshProUGUI playfabAccountText;
	public TextMeshProUGUI usernameText;

	/// <summary>
	/// Account details are copied into the fields only on the first Open that finds a PlayFab
	/// account.
	/// </summary>
	private bool hasInitializedAccountValues;


	public override void Initialize()
	{
		base.Initialize();

		OpenPanels(0);
	}

	public override void Open(int index = 0)
	{
		base.Open(index);
		Singleton<CharacterMenuViewer>.GetInstance().SetCameraPosition(false, true);

		if (Singleton<UserManager>.GetInstance().playfabAccount && !hasInitializedAccountValues)
			InitializeAccountValues();

		OpenPanels(0);
		Singleton<CharacterMenuViewer>.GetInstance().EnableScene(false);
	}

	public override void close()
	{
		base.close();
	}


	public void OpenPanels(int index)
	{
		for (int i = 0; i < panels.Count; i++)
		{
			panels[i].SetActive(i == index);
		}

		// Tab 0 is the account tab, where one of two subpanels shows: index 0 without a PlayFab
		// account, index 1 with one.
		if (index == 0)
		{
			bool playfabAccount = Singleton<UserManager>.GetInstance().playfabAccount;

			accountPanels[0].SetActive(!playfabAccount);
			accountPanels[1].SetActive(playfabAccount);
		}
	}

	#region Settings

	public void clearPlayerPrefs()
	{
		// Removes every saved preference, including the control layout and hand type that
		// GameButtonCustomizer stores.
		PlayerPrefs.DeleteAll();
	}

	#endregion

	#region Account Settings

	public void LinkAccount()
	{
	}

	public void AccountLinked()
	{
		Singleton<PageManager>.GetInstance().CloseMessageBox();
		OpenPanels(0);
	}

	public void Logout()
	{
		// Confirming passes logout to RougeGameManager, and the empty second action makes cancel
		// do nothing.
		Singleton<PageManager>.GetInstance().OpenDialogBox("Are you sure you want to logout?",
			() => { Singleton<RougeGameManager>.GetInstance().Logout(); }, () => { }
		);
	}

	#endregion

	#region Update Account

	public void UpdateAccount()
	{
		Singleton<PageManager>.GetInstance().OpenMessageBox("Updating account", true, false);

		Singleton<UserManager>.GetInstance().LinkUserEmail(emailInputBox.text,
			() =>
			{
				Singleton<PageManager>.GetInstance().OpenMessageBox("Account updated", false, false);
				// Keeps the cached account info in step with the newly linked email, which
				// InitializeAccountValues reads.
				NetworkConnector.AccountInfo.PrivateInfo.Email = emailInputBox.text;
			},
			errorMessage => { Singleton<PageManager>.GetInstance().OpenMessageBox(errorMessage, false, false); }
		);
	}

	private void InitializeAccountValues()
	{
		playfabAccountText.text = NetworkConnector.AccountInfo.PlayFabId;
		usernameText.text = Singleton<UserManager>.GetInstance().username;
		emailInputBox.text = NetworkConnector.AccountInfo.PrivateInfo.Email;

		hasInitializedAccountValues = true;
	}

	#endregion
}

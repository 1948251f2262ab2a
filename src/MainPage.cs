/*
 * Runs the main menu screen: fills the header from UserManager, turns the preview character by
 * horizontal drag, switches between the user panel and the detailed user display, and drives
 * match-crate unlocking. Tapping a crate caches its index and shows CrateDialogBox with
 * OpenCrateChoice as the callback. Choice 0 plays a rewarded ad, and any other choice pays 10 gold
 * through NetworkConnector. On success GetLoot asks UserManager to open the crate, then sets up
 * LootPage and opens it with the main menu as its next page.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainPage : Page
{
	[Space(3.0f)] public CharacterMenuViewer characterMenuViewer;

	[Header("User")] [Space(3.0f)] public TextMeshProUGUI usernameText;
	public TextMeshProUGUI userLevelText;
	public Image userXPSlider;

	[Header("IAP")] public TextMeshProUGUI cashAmountText;
	public TextMeshProUGUI goldAmountText;

	[Header("User Display")] public GameObject userDisplayParent;
	public UserDisplay userDisplay;
	public CrateDialogBox crateDialogBox;

	public GameObject userpanelGo;

	public GameObject cratePanelGO;

	[Space(5.0f)] public StaticsticListComponent staticsticList;

	[Space(5.0f)] public Transform lootBoxHolder;

	public List<Sprite> lootBoxIcons;

	private Transform character;
	private float newX;

	/// <summary>
	/// Material index for LootPage, set from the crate kind in GetLoot(int) and read after the
	/// server answers.
	/// </summary>
	private int lootType;
	private int cachedCrateIndex;

	public override void Initialize()
	{
		base.Initialize();


		// Guests never see the crate panel, and the crate entry points also refuse guests.
		cratePanelGO.SetActive(!UserManager.isGuestAccount);
	}

	private void InitLootCrate()
	{
		for (int i = 0; i < lootBoxHolder.childCount; i++)
		{
			lootBoxHolder.GetChild(i).GetComponent<CrateWidget>().Initialize(this, i);
		}
	}

	public override void Open(int index = 0)
	{
		base.Open(index);

		InitLootCrate();

		InitializeHeader();

		characterMenuViewer.SetCameraPosition(false, true);
		character = characterMenuViewer.CreateCharacter();

		newX = 0;

		OpenUserDisplay(0);
		// Hides any crate dialog still active from an earlier visit, without its close motion.
		crateDialogBox.HardClose();

		// Paired with the removal in close, so repeated visits don't stack handlers.
		Singleton<UserManager>.GetInstance().onUpdateCurrency += onUpdateCurrency;

		Singleton<CharacterMenuViewer>.GetInstance().EnableScene(true);
	}

	public override void close()
	{
		base.close();

		Singleton<UserManager>.GetInstance().onUpdateCurrency -= onUpdateCurrency;
	}

	#region Events

	/// <summary>
	/// Opens the select weapon page.
	/// Type is sent in as int.
	/// 'Primary': '0'/Primary,'1'/Secondary|
	/// 'Secondary': '0'/Secondary,'1'/Primary
	/// </summary>
	/// <param name="index">Index.</param>
	public void OpenWeaponPage(int index)
	{
		Singleton<PageManager>.GetInstance().OpenPage(MainMenuPageManager.PrimaryWeaponPage, index);
	}

	#region Updates

	public void onUpdateCurrency(string currency, int amount)
	{
		switch (currency)
		{
			// "CA" updates the cash text and "GO" the gold text; any other code is ignored.
			case "CA":
				cashAmountText.text = amount.ToString();
				break;
			case "GO":
				goldAmountText.text = amount.ToString();
				break;
		}
	}

	private void UpdateXP()
	{
	}

	private void UpdateLevel()
	{
	}

	#endregion

	public void InitializeHeader()
	{
		// An exception from UserManager stops the header part-way, and the empty catch swallows
		// it, leaving the remaining fields as they were.
		try
		{
			usernameText.text = Singleton<UserManager>.GetInstance().username;
			userLevelText.text = Singleton<UserManager>.GetInstance().Level.ToString();
			goldAmountText.text = Singleton<UserManager>.GetInstance().Gold.ToString();
			cashAmountText.text = Singleton<UserManager>.GetInstance().Cash.ToString();

			userXPSlider.fillAmount = Singleton<UserManager>.GetInstance().GetXpRequiredForNextLevelPercent();
		}
		catch
		{
		}
	}

	public void Update()
	{
		if (character != null)
		{
			float mouse = ControlFreak2.CF2Input.GetAxis("Mouse X");
			// Each axis unit adds 2.5 degrees of yaw, wrapped into 0–360: newX 1 with mouse 1
			// gives -1.5, which Repeat turns into 358.5.
			newX -= mouse * 2.5f;
			newX = Mathf.Repeat(newX, 360);

			// apply character rotation
			Vector3 targetRotation = new Vector3(0.0f, newX, 0);
			// Slerp by deltaTime times 20 eases toward the target, and only its yaw is applied, so
			// the character keeps its pitch and roll.
			Quaternion newRotationAmount =
				Quaternion.Slerp(character.localRotation, Quaternion.Euler(targetRotation), Time.deltaTime * 20f);
			character.localRotation = Quaternion.Euler(character.localEulerAngles.x,
				newRotationAmount.eulerAngles.y, character.localEulerAngles.z);
		}
	}


	public void OpenUserDisplay(int open)
	{
		// 1 opens the detail view and hides the user panel; any other value does the reverse.
		if (open == 1)
		{
			if (UserManager.isGuestAccount)
			{
				Singleton<PageManager>.GetInstance()
					.OpenMessageBox("Cannot see User details on a guest account", false, true);

				return;
			}

			if (!userDisplayParent.activeInHierarchy)
				userDisplayParent.SetActive(true);

			staticsticList.DisplayLeaderBoard();
			userDisplay.Show();

			userDisplayParent.GetComponent<EMOpenCloseMotion>().Open(true);
			userpanelGo.GetComponent<EMOpenCloseMotion>().Close(true);
		}
		else
		{
			userDisplayParent.GetComponent<EMOpenCloseMotion>().Close(true);
			userpanelGo.GetComponent<EMOpenCloseMotion>().Open(true);
		}
	}

	public void OpenTwitter()
	{
		RougeGameManager.OpenTwitter();
	}

	public void OpenFacebook()
	{
		RougeGameManager.OpenFacebook();
	}

	public void OpenYoutube()
	{
		RougeGameManager.OpenYoutube();
	}

	public void OpenInstagram()
	{
		RougeGameManager.OpenInstagram();
	}

	public void OpenMatchCrate(int i)
	{
		if (UserManager.isGuestAccount)
		{
			Singleton<PageManager>.GetInstance()
				.OpenMessageBox("Cannot open MatchCrate on guest account", false, true);

			return;
		}

		// Cached because the dialog callback only receives the payment choice, not the crate.
		cachedCrateIndex = i;
		crateDialogBox.ShowCrateDialog(OpenCrateChoice);
	}

	private void OpenCrateChoice(int choice)
	{
		if (choice == 0)
		{
			// Success loads the crate; failure closes any open dialog and message boxes before
			// reporting that no ad is available.
			Singleton<UserManager>.GetInstance()
				.ShowRewardedAd(() => { GetLoot(cachedCrateIndex); },
					() =>
					{
						Singleton<PageManager>.GetInstance().CloseDialogBox();
						Singleton<PageManager>.GetInstance().CloseMessageBox();
						Singleton<PageManager>.GetInstance()
							.OpenMessageBox("Ad not available", false, true);
					});
		}
		else
		{
			// Checks the local gold balance first, then removes 10 "GO" on the server and loads
			// the crate once that call succeeds.
			if (Singleton<UserManager>.GetInstance().canBuy("GO", 10))
			{
				Singleton<PageManager>.GetInstance().OpenMessageBox("Unlocking with gold", true, false);

				Singleton<NetworkConnector>.GetInstance().removeVirtualCurrency(() => { GetLoot(cachedCrateIndex); }, "GO", 10);
			}
			else
			{
				Singleton<PageManager>.GetInstance().CloseMessageBox();
				Singleton<PageManager>.GetInstance()
					.OpenDialogBox("Not enough Gold\n Go to store", GotoStore);
			}
		}
	}

	private void GotoStore()
	{
		MainMenuPageManager pageManager = ((MainMenuPageManager) Singleton<PageManager>.GetInstance());

		pageManager.OpenPage(MainMenuPageManager.Pages.IAP_Page, 2, true);
	}


	private void GetLoot(int index)
	{
		// Crates recorded as "WINNER" use loot material 1, and all others use 0.
		lootType = Singleton<UserManager>.GetInstance().matchCrates[index] == "WINNER" ? 1 : 0;

		Singleton<PageManager>.GetInstance().OpenMessageBox("Getting Crate", true, false);

		// The method group picks the LootBoxItem overload below as the success callback; errors
		// show the server's message.
		Singleton<UserManager>.GetInstance().OpenMatchCrate(index, (GetLoot),
			(PlayFabError error) => { Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true); });
	}

	private void GetLoot(LootBoxItem lootBoxItem)
	{
		Singleton<PageManager>.GetInstance().CloseMessageBox();

		// LootPage must be set up before it opens, because its Open starts the reveal timers on
		// the cards set here.
		LootPage lootPage = (LootPage) (((MainMenuPageManager) Singleton<PageManager>.GetInstance())
			.GetPage(MainMenuPageManager.Pages.Loot_Page));

		lootPage.SetLootType(lootType);
		lootPage.SetLootItem(lootBoxItem, MainMenuPageManager.Pages.MainMenuPage);

		((MainMenuPageManager) Singleton<PageManager>.GetInstance())
			.OpenPage(MainMenuPageManager.Pages.Loot_Page);
	}

	#endregion
}

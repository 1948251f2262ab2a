/*
 * Main-menu page manager that names each page with a string, maps the Pages enum to those names,
 * and opens or fetches pages through the base PageManager by name. Start forces a garbage
 * collection, plays background track 0 and opens the main page.
 */
using System;
using UnityEngine;

public class MainMenuPageManager : PageManager
{
	// Page name list
	public static string MainMenuPage = "Main Page";
	public static string SettingsPage = "Settings Page";
	public static string CharacterPage = "Character Selection Page";
	public static string PrimaryWeaponPage = "Weapon Selection Page";
	public static string SecondaryWeaponPage = "Weapon Selection Page";
	public static string BattlePage = "Battle Page";
	public static string Social_Page = "Social Page";
	public static string IAP_Page = "IAP Page";
	public static string Loot_Page = "Loot Page";

	public enum Pages
	{
		MainMenuPage,
		SettingsPage,
		CharacterPage,
		PrimaryWeaponPage,
		SecondaryWeaponPage,
		BattlePage,
		SocialPage,
		IAP_Page,
		Loot_Page
	}

	protected override void SingletonAwake()
	{
		base.SingletonAwake(); // call base implementation too
	}

	void Start()
	{
		System.GC.Collect();

		SoundManager.Play_BG_Music(0);
		OpenPage(Pages.MainMenuPage);
	}

	public void OpenPage(Pages pages)
	{
		// Chosen when only a page is passed; opens it at index 0 without forcing.
		OpenPage(pages, 0);
	}

	public void OpenPage(Pages pages, bool force = false)
	{
		OpenPage(pages, 0, force);
	}

	public void OpenPage(Pages pages, int index, bool force = false)
	{
		string name = String.Empty;
		switch (pages)
		{
			case Pages.MainMenuPage:
				name = MainMenuPage;
				break;
			case Pages.SettingsPage:
				name = SettingsPage;
				break;

			case Pages.CharacterPage:
				name = CharacterPage;
				break;
			case Pages.PrimaryWeaponPage:
				name = PrimaryWeaponPage;
				break;
			case Pages.SecondaryWeaponPage:
				name = SecondaryWeaponPage;
				break;
			case Pages.BattlePage:
				name = BattlePage;
				break;
			case Pages.SocialPage:
				name = Social_Page;
				break;
			case Pages.IAP_Page:
				name = IAP_Page;
				break;
			case Pages.Loot_Page:
				name = Loot_Page;
				break;
			// Any enum value not listed falls back to the main page.
			default:
				name = MainMenuPage;
				break;
		}

		// Hands the name, index and force flag to the base overload that takes a page name.
		OpenPage(name, index, force);
	}

	/// <summary>
	/// Uses the same mapping as OpenPage but returns the registered Page instead of opening it;
	/// callers cast it to the concrete type, as MainPage does with LootPage.
	/// </summary>
	public Page GetPage(Pages pages)
	{
		string name = String.Empty;
		switch (pages)
		{
			case Pages.MainMenuPage:
				name = MainMenuPage;
				break;
			case Pages.SettingsPage:
				name = SettingsPage;
				break;

			case Pages.CharacterPage:
				name = CharacterPage;
				break;
			case Pages.PrimaryWeaponPage:
				name = PrimaryWeaponPage;
				break;
			case Pages.SecondaryWeaponPage:
				name = SecondaryWeaponPage;
				break;
			case Pages.BattlePage:
				name = BattlePage;
				break;
			case Pages.SocialPage:
				name = Social_Page;
				break;
			case Pages.IAP_Page:
				name = IAP_Page;
				break;
			case Pages.Loot_Page:
				name = Loot_Page;
				break;
			default:
				name = MainMenuPage;
				break;
		}

		return allPages[name];
	}
}

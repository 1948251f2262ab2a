/*
 * Plays the loot-box reveal. Open zooms the camera in and shows the box, then timers shake and
 * zoom back out, start the box animation and switch to the card panel. SetLootItem, called before
 * Open, deals the shuffled results onto the cards. Each FlipCard counts a reveal, and once all are
 * flipped the page opens nextPage after 1.5 seconds. close hides the box, restores the footer and
 * FOV, and turns off the display objects just before closeWaitTime ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class LootPage : Page
{
	public enum LootPanels
	{
		OpenLoot,
		LootPanel
	}

	public GameObject footerObject;

	public GameObject selectorView;

	public GameObject LootDisplayGO;

	[Space(10.0f)] public List<GameObject> allPanels;

	public Transform lootHolder;

	public Transform cameraTransformHolder;

	[Space(5.0f)] public Camera mainCamera;

	[Space(5.0f)] public Loot_Box_FX loot_Box_FX;

	[Header("Shaker")] public EZCameraShake.CameraShaker shaker;

	public float animationTime = 1.0f;

	public float openBoxTime = .35f;

	public float shakeTime = .35f;

	[Header("Zoom")] [Space(10.0f)] public float zoomInSpeed = -5;

	public float zoomOutSpeed = 10;
	public int zoomTargetFOV = 50;
	public int baseFOV = 60;

	public float magnitude = 2.0f;
	public float roughness = 2.0f;
	public float fadeinTime = .1f;
	public float fadeOutTime = 20.45f;

	public MainMenuPageManager.Pages nextPage;

	[Header("Loot Object")] public List<Material> lootMat;
	public List<MeshRenderer> lootObject;

	private LootBoxItem lootBoxItem;

	/// <summary>
	/// Built in Initialize from lootHolder's children in order, so card i is child i.
	/// </summary>
	private List<LootCardComponent> lootCardComponents;

	private int openCount;
	private int maxCount;

	/// <summary>
	/// Signed degrees per second that Update applies: negative zooms in, positive zooms out.
	/// </summary>
	private float zoomSpeed;
	private int targetFOV = 60;
	private bool shouldZoom;

	public override void Initialize()
	{
		base.Initialize();

		lootCardComponents = new List<LootCardComponent>();

		for (int i = 0; i < lootHolder.childCount; i++)
		{
			lootCardComponents.Add(lootHolder.GetChild(i).GetComponent<LootCardComponent>());
		}
	}

	public override void Open(int index = -1)
	{
		base.Open(index);

		openCount = 0;

		targetFOV = zoomTargetFOV;

		zoomSpeed = zoomInSpeed;
		shouldZoom = true;

		OpenPanel(0);

		Singleton<PageManager>.GetInstance().Fade(ScreenFadeComponent.FadeType.FadeOut, 0.0f);
		Singleton<CharacterMenuViewer>.GetInstance().SetCameraPosition(cameraTransformHolder);

		selectorView.SetActive(true);
		LootDisplayGO.SetActive(true);

		Singleton<CharacterMenuViewer>.GetInstance().EnableScene(true);
		// Three timers start here: OpenBoxAnimation at openBoxTime, Shake at shakeTime and the
		// card panel at animationTime, by default 0.35, 0.35 and 1.0 seconds.
		Invoke(nameof(OpenCardPanel), animationTime);
		Invoke(nameof(Shake), shakeTime);
		Invoke(nameof(OpenBoxAnimation), openBoxTime);

		footerObject.SetActive(false);

		loot_Box_FX.OpenLootBox();
	}

	public override void close()
	{
		loot_Box_FX.DisableBox();

		Invoke(nameof(disableObjects), closeWaitTime - .05f);

		footerObject.SetActive(true);

		// Auto open IAP page
		if (nextPage == MainMenuPageManager.Pages.IAP_Page)
		{
			footerObject.transform.GetChild(2).GetComponent<ChoiceSelector>().LocalSelect(5);
		}

		mainCamera.fieldOfView = baseFOV;

		base.close();
	}

	public void Update()
	{
		// Moves the FOV toward targetFOV until it is within 0.1 degree, clamped to 45–60. With the
		// defaults the FOV falls from 60 at 5 per second, then after 0.35 s Shake reverses it at
		// 10 per second from about 58.25 back to 60.
		if (Mathf.Abs(mainCamera.fieldOfView - targetFOV) > .1f)
		{
			mainCamera.fieldOfView += Time.deltaTime * zoomSpeed;
			mainCamera.fieldOfView = Mathf.Clamp(mainCamera.fieldOfView, 45, 60);
		}
	}

	#region Events

	/// <summary>
	/// Called under Invoke
	/// </summary>
	private void disableObjects()
	{
		selectorView.SetActive(false);
		LootDisplayGO.SetActive(false);
	}

	/// <summary>
	/// Called under Invoke
	/// </summary>
	private void OpenCardPanel()
	{
		OpenPanel(1);
	}

	public void OpenPanel(int panelIndex)
	{
		// Every panel is turned off first, so only the requested one stays active; panelIndex must
		// match a LootPanels value.
		allPanels.ForEach(m => m.SetActive(false));
		allPanels[panelIndex].SetActive(true);

		switch ((LootPanels) panelIndex)
		{
			case LootPanels.OpenLoot:
				break;
			case LootPanels.LootPanel:
				lootCardComponents.ForEach(c => c.EnableMotion());
				break;
		}
	}

	/// <summary>
	/// Called under Invoke
	/// </summary>
	public void Shake()
	{
		targetFOV = baseFOV;
		zoomSpeed = zoomOutSpeed;

		shaker.ShakeOnce(magnitude, roughness, fadeinTime, fadeOutTime);
	}

	/// <summary>
	/// Called under Invoke
	/// </summary>
	public void OpenBoxAnimation()
	{
		loot_Box_FX.OpenBoxAnimation();
	}

	public void FlipCard()
	{
		openCount++;

		// Done is scheduled once, when the count reaches exactly the number of results.
		if (openCount == maxCount)
		{
			Invoke(nameof(Done), 1.5f);
		}
	}

	private void Done()
	{
		((MainMenuPageManager) Singleton<PageManager>.GetInstance()).OpenPage(nextPage);
	}

	public void SetLootType(int index)
	{
		for (int i = 0; i < lootObject.Count; i++)
		{
			// index picks the material for every loot mesh; MainPage passes 1 for a winner crate
			// and 0 otherwise.
			lootObject[i].material = lootMat[index];
		}
	}

	public void SetLootItem(LootBoxItem _lootBoxItem, MainMenuPageManager.Pages _nextpage = MainMenuPageManager.Pages.IAP_Page)
	{
		lootBoxItem = _lootBoxItem;
		maxCount = lootBoxItem.Result.Count;

		lootCardComponents.ForEach(w => { w.DisableCard(); });

		MainUtilities.Shuffle(lootBoxItem.Result);

		// Needs at least four results and four cards; the shuffled order decides which result each
		// card shows.
		for (int i = 0; i < 4; i++)
		{
			lootCardComponents[i].InitializeCard(this, _lootBoxItem.Result[i]);
		}

		nextPage = _nextpage;
	}

	#endregion
}

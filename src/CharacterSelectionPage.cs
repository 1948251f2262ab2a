/*
 * Runs the character selection screen: it shows a 3D model of the chosen character under
 * characterHolder, and it sets the cost, rank tag and action buttons from that character's
 * CharacterSet. It also lets the player buy or select the character. Open subscribes to the user
 * manager's currency event and close removes that subscription, then hides the holder and views
 * shortly before the close wait ends. SelectCharacter resolves an indexer or ID to a concrete
 * variation, asks the view manager for the model through the LoadCharacter callback, and refreshes
 * the buttons. Buy, Bought and Select re-run UpdateButton and refresh the list selection, and
 * Update turns the loaded model with horizontal input.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;


public class CharacterSelectionPage : Page
{

    /// <summary>
    /// Hidden in Initialize and disableObjects, shown again by Open.
    /// </summary>
    public GameObject selectorView;
    
    
    public GameObject characterDisplayGO;

    /// <summary>
    /// Parent of the instantiated model; activated in Open and deactivated by disableObjects, which
    /// does not destroy the model under it.
    /// </summary>
    public Transform characterHolder;

    /// <summary>
    /// Handed to CharacterMenuViewer.SetCameraPosition each time the page opens.
    /// </summary>
    public Transform cameraTransformHolder;
    
    public CharacterSetList characterSetListComponent;

    /// <summary>
    /// Hidden for unlocked sets; for locked sets UpdateButton feeds it the set's characterPoint.
    /// </summary>
    public CharacterProgressionUI progressionUI;

    [Space(5)]
    public List<GameObject> buttons;

    [Space(5)]
    public Text characterCost;

    [Header("IAP")]
    [Space(2)]
    public TextMeshProUGUI cashAmountText;
    public TextMeshProUGUI goldAmountText;

    [Space(5)]
    public CharacterSet currentCharacterSet;


    /// <summary>
    /// Private deep copy of the last selected indexer; SelectCharacter(string) writes characterID
    /// into it in place, so the indexer overload must have run first or that write hits a null
    /// reference.
    /// </summary>
    private CharacterIndexer currentIndexer;


    /// <summary>
    /// The single live model instance; every new selection or load destroys the previous one first.
    /// </summary>
    private Transform character;

    public TextMeshProUGUI tagText;
    public Image tagImage;


    /// <summary>
    /// Target yaw in degrees for the model, reset to -180 on each selection and wrapped into [0,
    /// 360) by Update.
    /// </summary>
    private float newX;

    //Initialization Below


    public override void Initialize()
    {
        base.Initialize();

        this.characterSetListComponent.InitializeList(this);
        // Both views stay hidden until Open activates the selector view.
        this.selectorView.SetActive(false);
        this.characterDisplayGO.SetActive(false);
    }

    //Initialization Ended

    //Special Openings
    public override void Open(int index = 0)
    {
        base.Open(index);

        this.characterHolder.gameObject.SetActive(true);
        this.UpdateCurrency();

        // Paired with the removal in close; opening twice without closing would register the
        // handler twice.
        Singleton<UserManager>.GetInstance().onUpdateCurrency += onUpdateCurrency;

        Singleton<PageManager>.GetInstance().Fade(ScreenFadeComponent.FadeType.FadeOut, 0);
        Singleton<CharacterMenuViewer>.GetInstance().SetCameraPosition(this.cameraTransformHolder, true);
        this.selectorView.SetActive(true);
        this.characterSetListComponent.InitializeList();
        // Because currentIndexer survives between opens, reopening on the same character ID
        // returns early in SelectCharacter and keeps the model that is already under the hidden
        // holder.
        this.SelectCharacter(Singleton<CharacterManager>.GetInstance().selectedCharacter);
        Singleton<CharacterMenuViewer>.GetInstance().EnableScene(true);
    }
    //Special Openings End

    public override void close()
    {
        Singleton<UserManager>.GetInstance().onUpdateCurrency -= onUpdateCurrency;

        // Scheduled 0.05 s before closeWaitTime so the holder and views are hidden just ahead of
        // the page's close timing.
        this.Invoke("disableObjects", closeWaitTime - 0.05f);
        base.close();
    }

    //Currency Below

    public void UpdateCurrency()
    {
        // Any exception while reading balances or writing labels is swallowed; labels not yet
        // written keep their old text.
        try
        {
            string gold = Singleton<UserManager>.GetInstance().Gold.ToString();
            this.goldAmountText.text = gold;
            string cash = Singleton<UserManager>.GetInstance().Cash.ToString();
            this.cashAmountText.text = cash;
        }
        catch
        {
            return;
        }
    }

	/// <summary>
	/// Event handler for balance changes: "CA" updates the cash label, "GO" the gold label, and any
	/// other code is ignored.
	/// </summary>
	public void onUpdateCurrency (string currency, int amount)
	{
		switch (currency)
		{
            case "CA":
                this.cashAmountText.text = amount.ToString();
                break;

            case "GO":
                this.goldAmountText.text = amount.ToString();
                break;

            default:
                break;
		}
	}

    //Currency Ended

    private void disableObjects()
    {
        this.characterHolder.gameObject.SetActive(false);
        this.selectorView.SetActive(false);
        this.characterDisplayGO.SetActive(false);
    }

    public void SelectCharacter(CharacterIndexer indexer)
    {
        // The early-out compares the incoming ID before variation resolution, so an indexer with
        // an empty ID never matches a resolved current ID and always reloads.
        if (this.currentIndexer != null && indexer.characterID == this.currentIndexer.characterID)
            return;

        if (character)
            Destroy(character.gameObject);

        // Copying keeps the empty-ID resolution below from writing into the caller's indexer.
        this.currentIndexer = MainUtilities.DeepCopy<CharacterIndexer>(indexer);
        if (this.currentIndexer.characterID == string.Empty) //if Indexer is not a variation
        {
            string variationId = Singleton<CharacterManager>.GetInstance().GetCharacterVariation(this.currentIndexer.baseSetName).variations[0].ID; //kuhaon ang unang variation
            this.currentIndexer.characterID = variationId; //Assign ang unang variation para ma klaro ang character
        }
        // The model arrives through LoadCharacter, which replaces whatever instance exists when it
        // runs.
        Singleton<CharacterViewManager>.GetInstance().GetCharacter(this.currentIndexer.characterID, this.LoadCharacter);

        currentCharacterSet = Singleton<CharacterManager>.GetInstance().GetCharacterSet(this.currentIndexer);
        this.characterCost.text = currentCharacterSet.cost.ToString();

        this.UpdateButton(currentCharacterSet);

        // ratingsSprite is indexed by the CharacterTag integer value, so the sprite list order
        // must follow the enum order.
        this.tagImage.sprite = this.characterSetListComponent.ratingsSprite[(int)currentCharacterSet.characterTag];
        // With the target reset to -180, Update wraps it to 180 and eases the new model toward
        // that yaw.
        this.newX = -180f;
    }

    public void SelectCharacter(string characterID)
    {
        if (this.currentIndexer != null && characterID == this.currentIndexer.characterID)
            return;

        if (character)
            Destroy(character.gameObject);

        // Only characterID changes here; baseSetName stays from the last indexer selection, so an
        // empty ID resolves to the first variation of that same base set.
        this.currentIndexer.characterID = characterID;
        if (characterID == string.Empty) //if Indexer is not a variation
        {
            string variationId = Singleton<CharacterManager>.GetInstance().GetCharacterVariation(this.currentIndexer.baseSetName).variations[0].ID; //kuhaon ang unang variation
            this.currentIndexer.characterID = variationId; //Assign ang unang variation para ma klaro ang character
        }
        Singleton<CharacterViewManager>.GetInstance().GetCharacter(this.currentIndexer.characterID, this.LoadCharacter);
        
        // This overload looks the set up by the ID string, while the indexer overload passes the
        // whole indexer.
        currentCharacterSet = Singleton<CharacterManager>.GetInstance().GetCharacterSet(this.currentIndexer.characterID);
        this.characterCost.text = currentCharacterSet.cost.ToString();

        this.UpdateButton(currentCharacterSet);
        this.tagImage.sprite = this.characterSetListComponent.ratingsSprite[(int)currentCharacterSet.characterTag];
        this.newX = -180f;
    }


    private void LoadCharacter(GameObject loadCharacter)
    {

        // A load that completes after the page has been deactivated is dropped without
        // instantiating.
        if (!this.isActive)
            return;
        // Destroys again here because another load may have finished since the selection destroyed
        // the old model.
        if (character)
            Destroy(character.gameObject);

        this.character = Instantiate(loadCharacter).transform;
        // Parenting before zeroing localPosition places the model at the holder's origin.
        this.character.parent = this.characterHolder;
        this.character.localPosition = Vector3.zero;
        this.character.GetComponent<CharacterModel>().EnableMeshRenderers(false);
    }

    private void UpdateButton(CharacterSet _characterSet)
    {
        // Every button is hidden first, so at most one of Selected, Select or Buy is visible
        // afterwards.
        for (int i = 0; i < this.buttons.Count; i++)
            this.buttons[i].SetActive(false);

        // Tags other than Rank1 to Rank3 leave the previous tag text in place.
        switch(_characterSet.characterTag)
        {
            case CharacterSet.CharacterTag.Rank1:
                this.tagText.text = "Rank 1";
                break;

            case CharacterSet.CharacterTag.Rank2:
                this.tagText.text = "Rank 2";
                break;
            
            case CharacterSet.CharacterTag.Rank3:
                this.tagText.text = "Rank 3";
                break;
            default:
                break;
        }

        // Guests only ever see the Selected button, and only for the already-selected character;
        // progressionUI is left as it was.
        if (UserManager.isGuestAccount)
        {
            if (Singleton<CharacterManager>.GetInstance().isSelected(_characterSet.ID))
            {
                this.buttons[0].SetActive(true); //Selected
                this.buttons[0].GetComponent<EMOpenCloseMotion>().Open();
            }

            return;
        }

        // Unlocked sets hide progression and show Selected or Select depending on
        // CharacterManager's current choice.
        if (_characterSet.unlocked)
        {
                this.progressionUI.DisableUI();
            
            if (Singleton<CharacterManager>.GetInstance().isSelected(_characterSet.ID))
            {
                this.buttons[0].SetActive(true); //Selected
                this.buttons[0].GetComponent<EMOpenCloseMotion>().Open();
            }
            else
            {
                this.buttons[1].SetActive(true); //Select
                this.buttons[1].GetComponent<EMOpenCloseMotion>().Open();
            }

        }
        else
        {
            // A locked set offers Buy only once its points reach PointsToUnlock; progression still
            // shows the current points either way.
            if(_characterSet.characterPoint >= CharacterManager.PointsToUnlock)
            {
                this.buttons[2].SetActive(true); //Buy
                this.buttons[2].GetComponent<EMOpenCloseMotion>().Open();
            }

            this.progressionUI.SetProgression(currentCharacterSet.characterPoint);
        }
    }

    private void Buy()
    {
        // Runs as the purchase box confirm from TryBuy and re-checks the cash balance; the
        // "Buying" box opens only if both checks pass, and Bought or PurchaseFailed later replaces
        // or closes it.
        if (Singleton<UserManager>.GetInstance().canBuy("CA", this.currentCharacterSet.cost) && Singleton<CharacterManager>.GetInstance().UnlockCharacter(this.currentIndexer, this.Bought, PurchaseFailed))
        {
            Singleton<PageManager>.GetInstance().OpenMessageBox("Buying " + this.currentIndexer.baseSetName, true);
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.TryBuy);
        }
    }

    //Various error message handlers

    private void PurchaseFailed(int errorCode, bool playfabError)
    {
        // The int code is cast to PurchaseObject.ErrorType; None shows no message, but every path
        // still plays the fail sound at the end.
        switch ((PurchaseObject.ErrorType)errorCode)
        {
            case PurchaseObject.ErrorType.None:
                break;
            case PurchaseObject.ErrorType.NotFound:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Character is currently LOCKED, Try again later", false, true);
                break;
            case PurchaseObject.ErrorType.InsufficientLevel:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Player level is too low", false, true);
                break;
            case PurchaseObject.ErrorType.InsufficientFunds:
                // The pending "Buying" box is closed first, so the store prompt replaces it.
                Singleton<PageManager>.GetInstance().CloseMessageBox();
                Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough cash\n Go to store", 0, GoToStore_Cash, null, true, "CA");
                break;
            case PurchaseObject.ErrorType.WrongParameter:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Input value is wrong, contact developer", false, true);
                break;
            default:
                break;
        }
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);
    }

    private void Bought()
    {
        // After unlocking, UpdateButton now takes the unlocked branch and shows Select instead of
        // Buy.
        Singleton<PageManager>.GetInstance().CloseMessageBox();
        this.UpdateButton(currentCharacterSet);
        this.characterSetListComponent.InitializeListSelection();
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.CharacterBought);
    }

    //Buy Functions End

    //Buy Window

    public void TryBuy()
    {
        // A pre-check before any box: the affordable path shows a purchase box whose confirm calls
        // Buy, and the other path offers the cash store.
        if (Singleton<UserManager>.GetInstance().canBuy("CA", this.currentCharacterSet.cost))
        {
            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Buy " + this.currentIndexer.characterID, this.currentCharacterSet.cost, this.Buy, null, false, "CA");
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.TryBuy);
        }
        else
        {
            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough cash\n Go to store", 0, GoToStore_Cash, null, true, "CA");
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);
        }
    }
    private void GoToStore_Cash()
    {
        MainMenuPageManager manager = Singleton<PageManager>.GetInstance() as MainMenuPageManager;

        // Index 1 is passed on to IAPPage.Open, which activates panel 1 of that page.
        manager.OpenPage(MainMenuPageManager.Pages.IAP_Page, 1, false);
    }
    //Buy Window End

    //Select Functions

    public void Select()
    {
        // Guests cannot change the selection.
        if (UserManager.isGuestAccount)
            return;

        // The manager gets its own copy because currentIndexer is later edited in place by
        // SelectCharacter(string).
        CharacterIndexer copy = MainUtilities.DeepCopy<CharacterIndexer>(this.currentIndexer);
        Singleton<CharacterManager>.GetInstance().SelectCharacter(copy);

        this.UpdateButton(currentCharacterSet);
        this.characterSetListComponent.InitializeListSelection();
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.SelectCharacter);
    }

    /// <summary>
    /// Performs exactly the same steps as Select.
    /// </summary>
    public void QuickSelect()
    {
        if (UserManager.isGuestAccount)
            return;

        CharacterIndexer copy = MainUtilities.DeepCopy<CharacterIndexer>(this.currentIndexer);
        Singleton<CharacterManager>.GetInstance().SelectCharacter(copy);

        this.UpdateButton(currentCharacterSet);
        this.characterSetListComponent.InitializeListSelection();
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.SelectCharacter);
    }

    //Player Select End

    /* Horizontal Drag */
    public void Update()
    {
        // Rotation runs only while a model is loaded.
        if (this.character != null)
        {
            float axis = ControlFreak2.CF2Input.GetAxis("Mouse X");

            // Each unit of horizontal axis moves the target by -2.5 degrees: an axis of 4 moves
            // newX from 180 to 170, and Repeat wraps -10 to 350.
            this.newX -= axis * 2.5f;
            this.newX = Mathf.Repeat(this.newX, 360f);

            Vector3 eulerAngles = new Vector3(0f, this.newX, 0f);
            // A Slerp factor of deltaTime * 20 closes about a third of the remaining angle per
            // frame at 60 fps, which eases the model toward the target.
            Quaternion newRotation = Quaternion.Slerp(this.character.localRotation, Quaternion.Euler(eulerAngles), Time.deltaTime * 20f);

            // Only the yaw from the Slerp is applied; the model's current X and Z local angles are
            // kept.
            this.character.localRotation = Quaternion.Euler(this.character.localEulerAngles.x, newRotation.eulerAngles.y, this.character.localEulerAngles.z);
        }
    }

    /* HorizontalDrag Ended */


}

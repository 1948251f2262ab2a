/*
 * Shows one face-down loot card and, when it is flipped, reveals its reward and credits it.
 * InitializeCard binds the card to its LootPage and LootItem and resets it to the back face. Flip
 * plays the flip animation, and after flipTime FlipCard swaps faces, then either adds cash through
 * UserManager or adds the item amount to the character set's points and animates the point slider.
 * FlipCard then notifies the page. The hasFlipped flag applies the reward at most once per
 * initialization.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;
using System.Collections;

public class LootCardComponent : MonoBehaviour
{
    #region Character

    [FoldoutGroup("Character")]
    public GameObject characterGO;

    [FoldoutGroup("Character")]
    public TextMeshProUGUI characterName;

    [FoldoutGroup("Character")]
    public TextMeshProUGUI tagLabel;

    [FoldoutGroup("Character")]
    public TextMeshProUGUI characterAmount;

    [FoldoutGroup("Character")]
    public Slider characterPointSlider;

    [FoldoutGroup("Character")]
    public TextMeshProUGUI characterPointMinMax;

    [FoldoutGroup("Character")]
    public Image characterIconImage;

    #endregion

    #region Cash

    [FoldoutGroup("Cash")]
    public GameObject cashGO;

    [FoldoutGroup("Cash")]
    public TextMeshProUGUI cashAmount;

    #endregion

    [Space(5)]
    public float flipTime;

    [Space(5)]
    public EMOpenCloseMotion motion;


    [Space(10)]
    public GameObject backGO;
    public GameObject frontGO;

    private LootPage parentPage;
    private CharacterSet characterSet;
    private LootItem lootItem;

    /// <summary>
    /// Fetched from the first child on the first InitializeCard and reused after that.
    /// </summary>
    private Animator animator;

    private bool hasFlipped;

    public float moveSpeed = 5;

    public void InitializeCard(LootPage page, LootItem _lootItem)
    {
        this.parentPage = page;
        if(!this.backGO.activeInHierarchy)
        {
            this.backGO.SetActive(true);
            this.frontGO.SetActive(false);
        }

        this.lootItem = _lootItem;

        this.hasFlipped = false;

        this.gameObject.SetActive(true);

        if(this.animator == null)
        {
            // Flip needs this animator, so InitializeCard must run before Flip.
            this.animator = transform.GetChild(0).GetComponent<Animator>();
        }
    }

    public void DisableCard()
    {
        this.gameObject.SetActive(false);
    }
    

    public void Flip()
    {
        this.animator.Play("Flip");
        // The reveal runs flipTime seconds later, so the face swap can line up with the animation.
        this.Invoke("FlipCard", this.flipTime);
    }

    private void FlipCard()
    {
        // Repeated or overlapping flips return here without crediting the reward again.
        if (this.hasFlipped)
            return;

        this.hasFlipped = true;
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.CardFlip);

        this.backGO.SetActive(false);
        this.frontGO.SetActive(true);

        // The ID "CASH" marks a currency reward; every other ID is treated as a character set ID.
        if (this.lootItem.ID == "CASH")
        {

            this.cashGO.SetActive(true);
            this.characterGO.SetActive(false);

            this.cashAmount.text = "x" + this.lootItem.Amount;

            //Accumulate Currency
            Singleton<UserManager>.GetInstance().AddCurrency("CA", this.lootItem.Amount);
        }
        else
        {
            this.characterSet = Singleton<CharacterManager>.GetInstance().GetCharacterSet(this.lootItem.ID);
            this.characterIconImage.sprite = Singleton<CharacterViewManager>.GetInstance().GetCharacterIconSprite(this.characterSet.ID);

            int characterPoint = this.characterSet.characterPoint;
            int maxPoint = CharacterManager.PointsToUnlock;

            // The slider starts at the points held before this card's amount is added.
            this.characterPointSlider.value = characterPoint;

            this.cashGO.SetActive(false);
            this.characterGO.SetActive(true);

            this.characterName.text = this.lootItem.ID;
            this.characterAmount.text = "x" + this.lootItem.Amount;

            this.tagLabel.text = this.characterSet.characterTag.ToString();

            // The amount is added to characterPoint on the set returned by GetCharacterSet, for
            // example 8 points plus x3 gives 11.
            this.characterSet.characterPoint += this.lootItem.Amount;

            StartCoroutine(SetValue(this.characterSet.characterPoint, maxPoint));
        }

        this.parentPage.FlipCard();
    }

    IEnumerator SetValue(int targetPoint, int maxPoint)
    {
        // Steps the slider up once per frame until it reaches the target, then snaps it and the
        // label to the exact target.
        while (this.characterPointSlider.value < targetPoint)
        {
            this.characterPointSlider.value += Time.time * this.moveSpeed;
            this.characterPointMinMax.text = ((int)this.characterPointSlider.value).ToString() + "/" + maxPoint.ToString();
            yield return new WaitForEndOfFrame();
        }
        this.characterPointSlider.value = targetPoint;
        this.characterPointMinMax.text = targetPoint.ToString() + "/" + maxPoint.ToString();
    }


    public void EnableMotion()
    {
        // Resets the card to its back face before the open motion plays.
        this.backGO.SetActive(true);
        this.frontGO.SetActive(false);

        if(this.motion)
        {
            this.motion.Open(false);
        }
    }

    void OnDisable()
    {
        if (this.motion)
        {
            // Puts the motion back into its closed state whenever the card is deactivated.
            this.motion.SetStateToClose();
        }
    }
}

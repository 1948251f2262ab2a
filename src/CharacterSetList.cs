using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lists of the character page: one button per base set (showing it as its first variation)
/// and one per variation of the set being looked at. Marks show which are owned (unlocked) and
/// which holds the selected character. ratingsSprite has one sprite per CharacterSet.CharacterTag.
/// </summary>
public class CharacterSetList : MonoBehaviour, IListComponent
{
    public GameObject buttonPrefab;
    public Transform setParent;
    public Transform variationParent;

    public List<Sprite> ratingsSprite;

    private CharacterSelectionPage page;
    private List<IconButton> setButtons = new List<IconButton>();
    private List<IconButton> variationButtons = new List<IconButton>();
    private CharacterVariation shownSet;
    private VariationList variationList;

    public void InitializeList(CharacterSelectionPage characterSelectionPage)
    {
        page = characterSelectionPage;
        variationList = new VariationList(this);
        InitializeList();
    }

    /// <summary>
    /// Rebuilds the set buttons, and the variations of the selected character's set.
    /// </summary>
    public void InitializeList()
    {
        ClearButtons(setButtons);
        List<CharacterVariation> sets = Singleton<CharacterManager>.GetInstance().characterSets;
        for (int i = 0; i < sets.Count; i++)
        {
            string firstID = sets[i].variations[0].ID;
            setButtons.Add(CreateButton(setParent, new IconButtonData()
            {
                key = i,
                text = sets[i].baseSetName,
                icon = Singleton<CharacterViewManager>.GetInstance().GetCharacterIconSprite(firstID)
            }, this));
        }

        CharacterIndexer selected = Singleton<CharacterManager>.GetInstance().selectedCharacter;
        ShowVariations(Singleton<CharacterManager>.GetInstance().GetCharacterVariation(selected.baseSetName));
    }

    /// <summary>
    /// Refreshes the owned and selected marks of every button.
    /// </summary>
    public void InitializeListSelection()
    {
        CharacterManager manager = Singleton<CharacterManager>.GetInstance();
        for (int i = 0; i < setButtons.Count; i++)
        {
            CharacterVariation set = manager.characterSets[i];
            setButtons[i].Lock(!set.variations.Exists(variation => variation.unlocked));
            setButtons[i].Select(set.variations.Exists(variation => manager.isSelected(variation.ID)));
        }
        for (int i = 0; i < variationButtons.Count; i++)
        {
            variationButtons[i].Lock(!shownSet.variations[i].unlocked);
            variationButtons[i].Select(manager.isSelected(shownSet.variations[i].ID));
        }
    }

    private void ShowVariations(CharacterVariation set)
    {
        ClearButtons(variationButtons);
        shownSet = set;
        if (set != null)
        {
            for (int i = 0; i < set.variations.Count; i++)
            {
                variationButtons.Add(CreateButton(variationParent, new IconButtonData()
                {
                    key = i,
                    text = set.variations[i].ID,
                    icon = Singleton<CharacterViewManager>.GetInstance().GetCharacterIconSprite(set.variations[i].ID)
                }, variationList));
            }
        }
        InitializeListSelection();
    }

    private IconButton CreateButton(Transform parent, IconButtonData data, IListComponent list)
    {
        GameObject go = Instantiate(buttonPrefab);
        go.transform.SetParent(parent, false);
        IconButton button = go.GetComponent<IconButton>();
        button.Initialize(data, list);
        return button;
    }

    private void ClearButtons(List<IconButton> buttons)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            Destroy(buttons[i].gameObject);
        }
        buttons.Clear();
    }

    private void MarkActive(List<IconButton> buttons, int key)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].Active(buttons[i].key == key);
        }
    }

    #region IListComponent
    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A base-set button: shows the set (its first variation) and its variations.
    /// </summary>
    public void Click(int value)
    {
        CharacterVariation set = Singleton<CharacterManager>.GetInstance().characterSets[value];
        MarkActive(setButtons, value);
        ShowVariations(set);
        page.SelectCharacter(new CharacterIndexer() { baseSetName = set.baseSetName, characterID = string.Empty });
    }

    /// <summary>
    /// A variation of the shown set, by its character ID.
    /// </summary>
    public void Click(string value)
    {
        MarkActive(variationButtons, shownSet.variations.FindIndex(variation => variation.ID == value));
        page.SelectCharacter(value);
    }
    #endregion

    /// <summary>
    /// Passes the variation buttons' clicks (by index) on as Click(characterID).
    /// </summary>
    private class VariationList : IListComponent
    {
        private CharacterSetList owner;

        public VariationList(CharacterSetList _owner)
        {
            owner = _owner;
        }

        public void Open()
        {
            owner.variationParent.gameObject.SetActive(true);
        }

        public void Close()
        {
            owner.variationParent.gameObject.SetActive(false);
        }

        public void Click(string value)
        {
            owner.Click(value);
        }

        public void Click(int value)
        {
            owner.Click(owner.shownSet.variations[value].ID);
        }
    }
}

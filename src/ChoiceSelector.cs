using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of choices (tabs, modes, hands) of which one is selected. The player's pick goes through
/// Select and raises onChoiceChange; code that only shows a choice uses LocalSelect, which raises
/// nothing. Value is the configured value of the selected choice.
/// </summary>
public class ChoiceSelector : MonoBehaviour
{
    /// <summary>
    /// The marker shown on each choice while it is selected (index = choice).
    /// </summary>
    public List<GameObject> selectedMarkers;

    /// <summary>
    /// The value of each choice (index = choice), e.g. a game mode.
    /// </summary>
    public List<int> values;

    public event Action<int> onChoiceChange;

    public int currentChoice { get; private set; }

    public int Value
    {
        get { return values[currentChoice]; }
    }

    /// <summary>
    /// The player picks a choice.
    /// </summary>
    public void Select(int choice)
    {
        LocalSelect(choice);

        if (onChoiceChange != null)
        {
            onChoiceChange(choice);
        }
    }

    /// <summary>
    /// Shows the choice as selected without raising onChoiceChange.
    /// </summary>
    public void LocalSelect(int choice)
    {
        currentChoice = choice;

        for (int i = 0; i < selectedMarkers.Count; i++)
        {
            selectedMarkers[i].SetActive(i == choice);
        }
    }
}

using TMPro;
using UnityEngine;

/// <summary>
/// The page shown while the match waits for players and for the master to set the game up.
/// </summary>
public class Waiting_GamePage : Page
{
    public TextMeshProUGUI messageText;

    public string message { get; private set; }

    public void SetTextMessage(string _message)
    {
        message = _message;
        messageText.text = _message;
        Debug.Log(_message);
    }
}

using TMPro;
using UnityEngine;

/// <summary>
/// One line of the chat feed: who wrote it and what, in the colour of the writer's side.
/// </summary>
public class MessageFeedWidget : MonoBehaviour
{
    public TextMeshProUGUI usernameText;
    public TextMeshProUGUI messageText;

    public void Display(string username, string message, Color color)
    {
        usernameText.text = username;
        usernameText.color = color;
        messageText.text = message;
    }
}

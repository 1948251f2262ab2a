using System;
using UnityEngine;

/// <summary>
/// The page manager of a match scene: the waiting page, the in-game HUD page, the killed page, the game-over page
/// and the chat page.
/// </summary>
public class InGamePageManager : PageManager
{
    // Page name list
    public static string WaitingPage = "Waiting Page";
    public static string GameMainPage = "Main Page";
    public static string GameOverPage = "Game Over Page";
    public static string KilledPage = "Killed Page";
    public static string ChatPage = "Chat Page";

    public enum Pages
    {
        Waiting,
        MainPage,
        GameOverPage,
        KilledPage,
        ChatPage
    }

    public void OpenPage(Pages pages)
    {
        OpenPage(pages, 0);
    }

    public void OpenPage(Pages pages, bool force = false)
    {
        OpenPage(pages, 0, force);
    }

    public void OpenPage(Pages pages, int index, bool force = false)
    {
        OpenPage(getPageName(pages), index, force);
    }

    public Page GetPage(Pages pages)
    {
        return allPages[getPageName(pages)];
    }

    string getPageName(Pages pages)
    {
        switch (pages)
        {
            case Pages.Waiting:
                return WaitingPage;
            case Pages.GameOverPage:
                return GameOverPage;
            case Pages.KilledPage:
                return KilledPage;
            case Pages.ChatPage:
                return ChatPage;
            default:
                return GameMainPage;
        }
    }
}

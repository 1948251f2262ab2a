/*
 * Rebuilds a text list of Photon's open rooms after a delay: InvokeUpdateList schedules
 * UpdateList, which refills rooms and writes one line per kept room with its name, player count
 * and maximum players.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

namespace RogueAgents.Lists
{
    /// <summary>
    /// A list of the lobby's open rooms (optionally only those of one game mode), reloaded on request.
    /// </summary>
    public class RoomListAdapter : MonoBehaviour
    {
        [Tooltip("Game mode (RougeGameManager.GameMode) the list shows; -1 shows every mode.")]
        public int gameMode = -1;
        [Tooltip("Seconds to wait before reloading, so the lobby's list has arrived.")]
        public float updateDelay = 0.5f;
        public TextMeshProUGUI listText;

        public List<RoomInfo> rooms = new List<RoomInfo>();

        public void InvokeUpdateList()
        {
            // Cancelling first means requests that arrive within updateDelay of each other give a
            // single reload, timed from the last request.
            CancelInvoke("UpdateList");
            Invoke("UpdateList", updateDelay);
        }

        void UpdateList()
        {
            rooms.Clear();
            var text = new StringBuilder();
            RoomInfo[] allRooms = PhotonNetwork.GetRoomList();
            for (int i = 0; i < allRooms.Length; i++)
            {
                if (!allRooms[i].IsOpen)
                {
                    continue;
                }
                object mode;
                // With a mode chosen, a room that lacks the mode property is skipped as well as
                // one whose mode differs; with -1 the property is never read.
                if (gameMode != -1 && (!allRooms[i].CustomProperties.TryGetValue(PropertiesKeys.GameMode, out mode) || (byte)mode != gameMode))
                {
                    continue;
                }
                rooms.Add(allRooms[i]);
                text.AppendLine(allRooms[i].Name + "  " + allRooms[i].PlayerCount + "/" + allRooms[i].MaxPlayers);
            }
            listText.text = text.ToString();
            Debug.Log("Rooms listed: " + rooms.Count);
        }
    }
}

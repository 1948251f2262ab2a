// Stand-in for Photon PUN classic: Photon.PunBehaviour, the PUN callbacks to override.
using ExitGames.Client.Photon;

namespace Photon
{
    public partial class PunBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// PUN's PunBehaviour derives from Photon.MonoBehaviour and offers photonView; this one
        /// derives straight from Unity's MonoBehaviour, so subclasses get no photonView from it.
        /// </summary>
        public virtual void OnConnectedToPhoton()
        {
        }

        public virtual void OnLeftRoom()
        {
        }

        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
        }

        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnCreatedRoom()
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnLeftLobby()
        {
        }

        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
        }

        public virtual void OnConnectionFail(DisconnectCause cause)
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }

        public virtual void OnReceivedRoomListUpdate()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
        }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnPhotonMaxCccuReached()
        {
        }

        public virtual void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
        {
        }

        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
        }

        public virtual void OnUpdatedFriendList()
        {
        }
    }
}

// Stand-in for Photon PUN classic: ServerSettings (PhotonNetwork.PhotonServerSettings), the project's Photon setup.
// The stand-in project has an AppID set, as a configured game would.
public partial class ServerSettings
{
    public string AppID = "standin-photon-app-id";
    public CloudRegionCode PreferredRegion = CloudRegionCode.eu;
}

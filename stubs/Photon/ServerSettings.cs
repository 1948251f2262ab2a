// Stand-in for Photon PUN classic: ServerSettings (an AppID is set).
public partial class ServerSettings
{
    public string AppID = "standin-photon-app-id";
    public CloudRegionCode PreferredRegion = CloudRegionCode.eu;
}

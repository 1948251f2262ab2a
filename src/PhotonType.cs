using UnityEngine;

/// <summary>
/// A class to call Photon type to refresh the RPC
/// </summary>
public class PhotonType : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}

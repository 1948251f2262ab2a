// Stand-in for Photon PUN classic: the [PunRPC] attribute marking methods that PhotonView.RPC may call.
using System;

[AttributeUsage(AttributeTargets.Method)]
public partial class PunRPC : Attribute
{
}

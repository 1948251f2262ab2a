// Stand-in for Photon PUN classic: the [PunRPC] attribute.
using System;

[AttributeUsage(AttributeTargets.Method)]
public partial class PunRPC : Attribute
{
}

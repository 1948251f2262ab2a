// Stand-in for UnityEngine (Unity engine): Light — a light source; only whether it is on matters here.
namespace UnityEngine
{
    public partial class Light : Behaviour
    {
    }
}

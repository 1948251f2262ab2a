// Stand-in for UnityEngine (Unity engine): Light.
namespace UnityEngine
{
    public partial class Light : Behaviour
    {
    }
}

// Stand-in for Sirenix.OdinInspector (Odin Inspector): ButtonSizes.
namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small
    }
}

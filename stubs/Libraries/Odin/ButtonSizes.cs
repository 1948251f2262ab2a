// Stand-in for Sirenix.OdinInspector (Odin Inspector): ButtonSizes.
namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small = 0,
        Medium = 22,
        Large = 31,
        Gigantic = 62
    }
}

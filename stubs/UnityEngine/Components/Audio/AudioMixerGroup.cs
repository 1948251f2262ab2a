// Stand-in for UnityEngine.Audio (Unity engine): AudioMixerGroup.
namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object
    {
    }
}

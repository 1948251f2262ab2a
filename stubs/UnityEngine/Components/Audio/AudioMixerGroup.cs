// Stand-in for UnityEngine.Audio (Unity engine): AudioMixerGroup — the mixer group a source plays into.
namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object
    {
    }
}

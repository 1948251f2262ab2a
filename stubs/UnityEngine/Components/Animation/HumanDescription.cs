// Stand-in for UnityEngine (Unity engine): HumanDescription and HumanBone — the mapping from human bones
// (their names, e.g. "Spine", "RightHand") to the transforms of a model, given to AvatarBuilder.
namespace UnityEngine
{
    public partial struct HumanDescription
    {
        public HumanBone[] human;
    }

    public partial struct HumanBone
    {
        public string boneName;
        public string humanName;
    }
}

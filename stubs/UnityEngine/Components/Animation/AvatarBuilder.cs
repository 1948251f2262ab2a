// Stand-in for UnityEngine (Unity engine): AvatarBuilder — builds a humanoid Avatar from a HumanDescription.
using System;

namespace UnityEngine
{
    public static partial class AvatarBuilder
    {
        public static Avatar BuildHumanAvatar(GameObject go, HumanDescription humanDescription)
        {
            Avatar avatar = new Avatar();
            avatar.name = go != null ? go.name : "";
            if (humanDescription.human == null) return avatar;
            foreach (HumanBone bone in humanDescription.human)
            {
                HumanBodyBones humanBone;
                string key = (bone.humanName ?? "").Replace(" ", "");
                if (Enum.TryParse(key, out humanBone)) avatar.SetBone(humanBone, bone.boneName);
            }
            return avatar;
        }
    }
}

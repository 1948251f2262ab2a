// Stand-in for UnityEngine (Unity engine): ScriptableObject — a data asset; CreateInstance sends Awake and OnEnable.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Messages.Send(instance, "Awake", null);
            Messages.Send(instance, "OnEnable", null);
            return instance;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}

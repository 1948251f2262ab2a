// Stand-in for UnityEngine (Unity engine): StateMachineBehaviour.
namespace UnityEngine
{
    public abstract partial class StateMachineBehaviour : Object
    {
        /// <summary>
        /// Base is Object here; in Unity, ScriptableObject.
        /// </summary>
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}

/*
 * Animator state behaviour that, on entering its state, sets the Animator's root motion flag to
 * the inspector value applyRootMotion.
 */
using UnityEngine;

public class RootMotionBlender : StateMachineBehaviour
{
    public bool applyRootMotion;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        
        animator.applyRootMotion = applyRootMotion;
    }
}

/*
 * Turns root motion on when its Animator state is entered, and off once the state's normalized
 * time passes offTime.
 */
using UnityEngine;

public class RootMotionRangeBlender : StateMachineBehaviour
{
    public float offTime;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.applyRootMotion = true;
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }
 
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        // normalizedTime counts loops, so an offTime of 0.5 stops root motion halfway through the
        // first pass. Nothing turns it back on within the same state.
        if (animator.applyRootMotion == true && stateInfo.normalizedTime > offTime)
        {
            animator.applyRootMotion = false;
        }
 
        base.OnStateUpdate(animator, stateInfo, layerIndex);
    }
}

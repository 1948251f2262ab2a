using UnityEngine;

/// <summary>
/// The character's animation side, on the character model beside its Animator: the weapon states (equip, hold,
/// aim, shoot, reload) cross-faded on their layers, the animator's bools, and the left hand's IK onto the weapon's
/// hand point, blended in and out (a hard change sets it at once and holds it until unlocked).
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
    [Tooltip("Blend speed of the left hand IK, per second.")]
    public float handIKSpeed = 8f;

    public Animator animator { get; private set; }

    public Transform handPoint { get; private set; }

    public float handIKWeight { get; private set; }

    public bool handIK { get; private set; }

    public bool handIKLocked { get; private set; }

    Transform leftHand;

    void Awake()
    {
        animator = GetComponent<Animator>();
        CharacterModel characterModel = GetComponent<CharacterModel>();
        if (characterModel != null)
        {
            leftHand = characterModel.leftHand;
        }
    }

    public void CrossFade(string stateName, float transitionDuration, int layer)
    {
        animator.CrossFade(stateName, transitionDuration, layer);
    }

    public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTimeOffset, float normalizedTransitionTime)
    {
        animator.CrossFade(stateName, transitionDuration, layer, normalizedTimeOffset);
    }

    public void SetBool(string name, bool value)
    {
        animator.SetBool(name, value);
    }

    public void SetHandPoint(Transform point)
    {
        handPoint = point;
    }

    /// <summary>
    /// Turns the left hand IK on or off: blended, or at once when hard (and then held until UnlockHandIK).
    /// </summary>
    public void SetHandIK(bool active, bool hard)
    {
        if (handIKLocked && !hard)
        {
            return;
        }

        handIK = active;
        if (hard)
        {
            handIKWeight = active ? 1f : 0f;
            handIKLocked = true;
        }
    }

    public void UnlockHandIK()
    {
        handIKLocked = false;
    }

    void LateUpdate()
    {
        handIKWeight = Mathf.MoveTowards(handIKWeight, handIK ? 1f : 0f, handIKSpeed * Time.deltaTime);

        if (handIKWeight > 0f && handPoint != null && leftHand != null)
        {
            leftHand.position = Vector3.Lerp(leftHand.position, handPoint.position, handIKWeight);
            leftHand.rotation = Quaternion.Slerp(leftHand.rotation, handPoint.rotation, handIKWeight);
        }
    }
}

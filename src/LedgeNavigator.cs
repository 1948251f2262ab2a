/*
 * Keeps its own transform and bodyNavigator moving and rotating together, and while isActive
 * places the left then the right hand IK target each frame at offsets from its own transform.
 * Start caches the transform, so the setters rely on Start having run first.
 */
using System;
using UnityEngine;

public partial class LedgeNavigator : MonoBehaviour {
    [Serializable]
    public partial class ledgeIKOffset
    {

    }

    public Transform myTransform { get; private set; }

    [Header("Ik Handlers")]
    public Transform rightHandIK;
    public Transform lefttHandIk;

    public Transform rightFootIK;
    public Transform lefttFootIk;

    public bool isActive;
    [Header("Offset Control")]
    [Space(5)]
    public ledgeIKOffset rightHandOffset;
    public ledgeIKOffset leftHandOffset;

    [Header("Position")]
    [Space(10)]
    public Transform bodyNavigator;
    public void Start()
    {
        myTransform = transform;
        startScale = myTransform.lossyScale;
    }

    public void SetLocalEuler(Vector3 value)
    {
        myTransform.localEulerAngles = value;
        bodyNavigator.localEulerAngles = value;
    }

    public void SetEuler(Vector3 value)
    {
        myTransform.eulerAngles = value;
        bodyNavigator.eulerAngles = value;
    }
    public void SetParent(Transform newParent)
    {
        myTransform.SetParent(newParent);
        bodyNavigator.SetParent(newParent);
        // Only this transform's rotation is reset after reparenting; bodyNavigator keeps whatever
        // local rotation it ends up with.
        myTransform.localEulerAngles = Vector3.zero;
    }

    public void SetOffsetLedgeNavigator(float yOfffset,float zOffset)
    {
        // Example: yOfffset 0.5 and zOffset 0.3 keep both x values, put bodyNavigator at (x, 0.5,
        // 0.3) and pull this transform back to (x, 0, 0).
        bodyNavigator.localPosition = new Vector3(bodyNavigator.localPosition.x, yOfffset, zOffset);
        myTransform.localPosition = new Vector3(myTransform.localPosition.x, 0, 0);
    }

    public void SetOffsetLedgeNavigator(float xOffset,float yOfffset, float zOffset)
    {
        bodyNavigator.localPosition = new Vector3(xOffset, yOfffset, zOffset);
        myTransform.localPosition = new Vector3(xOffset, 0, 0);
    }

    public void SetPosition(Vector3 position)
    {
        myTransform.position = position;
        bodyNavigator.position = position;
    }

    public void Update()
    {
        if (isActive)
        {
            UpdateIkHandlers(lefttHandIk, leftHandOffset);
            UpdateIkHandlers(rightHandIK, rightHandOffset);
        }
    }

    void UpdateIkHandlers(Transform ikTransform,ledgeIKOffset ledgeIKOffset)
    {
        // Local rotation is forced back to zero on each call, so the rotation term below reduces
        // to the parent's rotation times the offset's euler angles.
        if (myTransform.localEulerAngles != Vector3.zero)
        {
            myTransform.localEulerAngles = Vector3.zero;
        }
        ikTransform.position = myTransform.position + myTransform.rotation * ledgeIKOffset.position;
        ikTransform.rotation = myTransform.rotation * Quaternion.Euler(myTransform.localEulerAngles + ledgeIKOffset.eulerAngles);
    }

    public void SetActive(bool active)
    {
        isActive = active;
    }

}

using ControlFreak2;
using UnityEngine;

/// <summary>
/// The match camera: the rig follows the local player's camera target, its pivot turns with the look axes
/// ("Mouse X"/"Mouse Y"), the shots kick it up and it settles back. Its aim target is a point straight ahead of
/// the camera. At the end of the match it is held at the game-over camera holder.
/// The pivot's first grandchild (pivot/child 0/child 0) is the camera holder the abilities offset.
/// </summary>
public class GameCameraRig : Singleton<GameCameraRig>
{
    public Transform pivot;
    public Transform aimTarget;

    [Space(5)]
    [Header("Look")]
    public float lookSensitivity = 2f;
    public float minPitch = -40f;
    public float maxPitch = 60f;

    [Space(5)]
    [Header("Kick")]
    public float maxKick = 10f;
    public float kickRecoverySpeed = 20f;

    public Transform target { get; private set; }

    public Transform constraint { get; private set; }

    public float kick { get; private set; }

    float yaw;
    float pitch;

    public Transform getAimTarget()
    {
        return aimTarget;
    }

    public Transform getPivotTransform()
    {
        return pivot;
    }

    /// <summary>
    /// Follows the local player's camera target, looking the way it faces.
    /// </summary>
    public void SetTarget(Transform _target)
    {
        target = _target;
        constraint = null;
        yaw = _target.eulerAngles.y;
        pitch = 0f;
        kick = 0f;
    }

    /// <summary>
    /// Camera recoil of a shot.
    /// </summary>
    public void Kick(float amount)
    {
        kick = Mathf.Min(kick + amount, maxKick);
    }

    /// <summary>
    /// Holds the camera at the given holder (the game-over view) and stops following the player.
    /// </summary>
    public void SetContraint(Transform holder)
    {
        constraint = holder;
        target = null;
        transform.position = holder.position;
        transform.rotation = holder.rotation;
        pivot.localRotation = Quaternion.identity;
    }

    void LateUpdate()
    {
        kick = Mathf.MoveTowards(kick, 0f, kickRecoverySpeed * Time.deltaTime);

        if (constraint != null)
        {
            transform.position = constraint.position;
            transform.rotation = constraint.rotation;
            return;
        }

        if (target == null)
        {
            return;
        }

        yaw += CF2Input.GetAxis("Mouse X") * lookSensitivity;
        pitch = Mathf.Clamp(pitch - CF2Input.GetAxis("Mouse Y") * lookSensitivity, minPitch, maxPitch);

        transform.position = target.position;
        transform.rotation = Quaternion.identity;
        pivot.rotation = Quaternion.Euler(pitch - kick, yaw, 0f);
    }
}

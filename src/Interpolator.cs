using UnityEngine;

/// <summary>
/// A value that moves from where it is to a target over a duration, driven by Time.time.
/// </summary>
public class Interpolator
{
    public enum CurveType
    {
        Linear
    }

    private CurveType curveType;
    private float startValue;
    private float targetValue;
    private float startTime;
    private float duration;

    public Interpolator(float value, CurveType curveType)
    {
        this.curveType = curveType;
        SetValue(value);
    }

    /// <summary>
    /// Sets the value at once and stops any move.
    /// </summary>
    public void SetValue(float value)
    {
        startValue = value;
        targetValue = value;
        duration = 0f;
        startTime = Time.time;
    }

    /// <summary>
    /// Moves from the current value to target over time seconds.
    /// </summary>
    public void MoveTo(float target, float time)
    {
        startValue = GetValue();
        targetValue = target;
        startTime = Time.time;
        duration = time;
    }

    public bool IsMoving()
    {
        return duration > 0f && Time.time < startTime + duration;
    }

    public float GetValue()
    {
        if (!IsMoving())
        {
            return targetValue;
        }

        float t = Mathf.Clamp01((Time.time - startTime) / duration);
        return startValue + (targetValue - startValue) * Evaluate(t);
    }

    private float Evaluate(float t)
    {
        switch (curveType)
        {
            case CurveType.Linear:
            default:
                return t;
        }
    }
}

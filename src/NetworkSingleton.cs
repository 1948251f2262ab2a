using UnityEngine;

/// <summary>
/// Singleton for components that also receive Photon's callbacks: the same registration as
/// Singleton&lt;T&gt;, on a Photon.PunBehaviour so that subclasses can override the PUN callbacks.
/// </summary>
public class NetworkSingleton<T> : Photon.PunBehaviour where T : MonoBehaviour
{
    protected static T instance;

    /// <summary>
    /// The registered instance, or null when none has woken up yet.
    /// </summary>
    public static T GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this as T;
        SingletonAwake();
    }

    /// <summary>
    /// Called from Awake once the instance is registered.
    /// </summary>
    protected virtual void SingletonAwake()
    {
    }
}

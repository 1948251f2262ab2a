using UnityEngine;

/// <summary>
/// A component of which the game uses one at a time, reached through GetInstance(). Awake registers
/// the newest one (so the manager of a freshly loaded scene replaces the one of the scene before)
/// and calls SingletonAwake for the subclass' own set-up. Nothing here keeps the object across scene
/// loads: the persistent managers sit on the GameLoad scene's object that RougeGameManager keeps with
/// DontDestroyOnLoad.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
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

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Warms the match scene's pools before the match starts: spawns and returns the listed prefabs (bullets,
/// impacts, casings...) so the first shots do not create them, then hands over to the match.
/// </summary>
public class PreloaderManager : Singleton<PreloaderManager>
{
    [Serializable]
    public class PreloadObject
    {
        public GameObject prefab;
        public int amount = 10;
    }

    public List<PreloadObject> preloadObjects = new List<PreloadObject>();

    public void PreloadGameObjects(Action onDone)
    {
        StartCoroutine(Preload(onDone));
    }

    IEnumerator Preload(Action onDone)
    {
        for (int i = 0; i < preloadObjects.Count; i++)
        {
            var spawned = new List<GameObject>();
            for (int j = 0; j < preloadObjects[i].amount; j++)
            {
                spawned.Add(PoolManager.Spawn(preloadObjects[i].prefab, transform.position, Quaternion.identity));
            }
            for (int j = 0; j < spawned.Count; j++)
            {
                PoolManager.Despawn(spawned[j]);
            }
            yield return null;
        }

        Debug.Log("Preloaded " + preloadObjects.Count + " objects");
        onDone();
    }
}

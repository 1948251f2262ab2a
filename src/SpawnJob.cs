/*
 * Job that instantiates goToLoad, keeps the copy in loadedGO, sets hasLoaded, and logs the new
 * object's name.
 */
using System;
using Sirenix.OdinInspector;
using Unity.Jobs;
using UnityEngine.Jobs;
using UnityEngine;
using Object = UnityEngine.Object;

public struct SpawnJob : IJob
{
    public bool hasLoaded;

    public GameObject goToLoad;
    public GameObject loadedGO;

    public void Execute()
    {
        loadedGO = Object.Instantiate(goToLoad);
        hasLoaded = true;
        
        Debug.Log("Executed!:" + loadedGO.name);
    }
}

/*
 * Reuses GameObjects instead of creating new ones. Spawn takes an inactive copy from a list kept
 * per prefab name, or instantiates a new one, and records the copy's instance ID against that
 * name. Despawn uses the record to return the object to the right list, deactivated and parented
 * under the pool. Pooling is keyed on the prefab's name, so two different prefabs with the same
 * name share one list.
 */
using System.Collections.Generic;

using UnityEngine;

public class PoolManager : Singleton<PoolManager>
{
    Dictionary<string, List<GameObject>> genericObject;
    Dictionary<int, string> activeObject;

    protected override void SingletonAwake()
    {
        genericObject = new Dictionary<string, List<GameObject>>();
        activeObject = new Dictionary<int, string>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public static GameObject Spawn(GameObject spawnObject)
    {
        return Spawn(spawnObject, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject spawnObject, Vector3 position, Quaternion rotation)
    {
        GameObject theObject = null;

        if (Singleton<PoolManager>.instance.genericObject.ContainsKey(spawnObject.name) && Singleton<PoolManager>.instance.genericObject[spawnObject.name].Count > 0)
        {
            // Takes the pooled copy at the front of the list.
            theObject = Singleton<PoolManager>.instance.genericObject[spawnObject.name][0];
            Singleton<PoolManager>.instance.genericObject[spawnObject.name].RemoveAt(0);
        }
        else
        {
            theObject = Instantiate(spawnObject);
        }

        theObject.transform.position = position;
        theObject.transform.rotation = rotation;
        // Unparents the object, which Despawn had placed under the pool's transform.
        theObject.transform.SetParent(null);
        theObject.SetActive(true);

        // The record lets Despawn find the prefab name, even though Instantiate gives the copy a "
        // (Clone)" suffix.
        Singleton<PoolManager>.instance.activeObject.Add(theObject.GetInstanceID(), spawnObject.name);
        return theObject;
    }

    public static void Despawn(GameObject spawnObject)
    {
        try
        {
            // The object is deactivated before the lookup, so even an untracked object ends up
            // inactive when the lookup below throws into the catch.
            spawnObject.SetActive(false);

            int instanceID = spawnObject.GetInstanceID();
            string originalName = Singleton<PoolManager>.instance.activeObject[instanceID];
            if (Singleton<PoolManager>.instance.genericObject.ContainsKey(originalName))
            {
                // A key stored with a null list gets a fresh list instead of failing.
                if (Singleton<PoolManager>.instance.genericObject[originalName] == null)
                {
                    Singleton<PoolManager>.instance.genericObject[originalName] = new List<GameObject>();
                }

                Singleton<PoolManager>.instance.genericObject[originalName].Add(spawnObject);
            }
            else
            {
                List<GameObject> objectList = new List<GameObject>();
                objectList.Add(spawnObject);
                Singleton<PoolManager>.instance.genericObject.Add(originalName, objectList);
            }

            Singleton<PoolManager>.instance.activeObject.Remove(instanceID);
            // Parenting under the pool keeps inactive copies out of the scene root until Spawn
            // detaches them again.
            spawnObject.transform.SetParent(Singleton<PoolManager>.instance.transform);
        }
        catch
        {
            Debug.Log("Something went OFF with Despawn, probabaly trying to despawn an Object that is already despawned! Stuped");
        }
    }
}

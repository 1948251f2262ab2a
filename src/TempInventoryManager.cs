/*
 * Maps string IDs to weapon GameObjects entered in the inspector; Awake builds the lookup that
 * getWeapon reads.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Sirenix.OdinInspector;

public class TempInventoryManager : Singleton<TempInventoryManager>
{
    [FoldoutGroup("Weapon")]
    public List<WeaponInfoo> allWeapons;
    Dictionary<string, GameObject> allWep;

    protected override void SingletonAwake()
    {
        allWep = new Dictionary<string, GameObject>();
        for (int i = 0; i < allWeapons.Count; i++)
        {
            // A repeated ID makes Add throw, and getWeapon throws KeyNotFoundException for an
            // unknown ID.
            allWep.Add(allWeapons[i].id, allWeapons[i].gameobject);
        }
    }

    public GameObject getWeapon(string id)
    {
        return allWep[id];
    }

    [Serializable]
    public class WeaponInfoo
    {
        public string id;
        public GameObject gameobject;
    }
}

/*
 * Holds reload and equip timing values for each weapon fire type. They are entered as an inspector
 * list, and Awake turns them into a dictionary keyed by fire type for lookup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Sirenix.OdinInspector;

public class In_Game_WeaponManager : Singleton<In_Game_WeaponManager>
{
    public List<WeaponReloadType> weaponReloadTypes;

    Dictionary<WeaponObject.FireType, WeaponReloadType> allReloadType;

    protected override void SingletonAwake()
    {
        allReloadType = new Dictionary<WeaponObject.FireType, WeaponReloadType>();
        for (int i = 0; i < weaponReloadTypes.Count; i++)
        {
            // A fire type listed twice makes Add throw.
            allReloadType.Add(weaponReloadTypes[i].reloadType, weaponReloadTypes[i]);
        }
    }

    public float getReloadTime(WeaponObject.FireType _reloadType)
    {
        // Asking for a fire type with no entry throws KeyNotFoundException; GetWeaponReloadType
        // below behaves the same way.
        return allReloadType[_reloadType].reloadLength;
    }

    public WeaponReloadType GetWeaponReloadType(WeaponObject.FireType _reloadType)
    {
        return allReloadType[_reloadType];
    }

    [Serializable]
    public class WeaponReloadType
    {
        public WeaponObject.FireType reloadType;

        [Space(5)]
        public AudioClip equipAudioClip;

        public float reloadLength = 1.5f;
        public float reloadIKLength = 1.6f;

        [Space(2.5f)]
        public float equiptIK = 0.5f;
        public float aimEquiptIK = 0.25f;

        [Space(5)]
        public float magOutPlayTime = 1f;
        public float magInPlayTime = 0.2f;

        [Space(3)]
        public float boltBackTime = 1.5f;
        public float boltReleaseTime = 1.7f;
    }
}

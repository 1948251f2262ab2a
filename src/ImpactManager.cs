/*
 * Spawns pooled decals, hit effects and impact sounds where bullets hit, chosen by the physics
 * material of the surface. Awake turns the inspector list into two lookups of the same entries:
 * one keyed by material name for local hits, and one keyed by list index for network replication.
 * SpawnBulletHitEffect plays the effect locally. When asked to replicate and not throttled, it
 * also sends the index as a byte to the other clients, whose NetSpawnBulletHitEffect plays it from
 * the index lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ImpactManager : NetworkSingleton<ImpactManager>
{
  Dictionary<string, ImpactManager.ImpactInfo> impactObjects;
  Dictionary<int, ImpactManager.ImpactInfo> netImpactObjects;
  PhotonView myView;

  public List<ImpactInfo> bulletImpactInfo;

  public LayerMask bulletLayerMask;
  
  float lastNetEffectSpawnTime;

  protected override void SingletonAwake()
  {
    impactObjects = new Dictionary<string, ImpactManager.ImpactInfo>();
    netImpactObjects = new Dictionary<int, ImpactInfo>();
    myView = GetComponent<PhotonView>();

    for (int i = 0; i < bulletImpactInfo.Count; i++)
    {
      // Keys carry the " (Instance)" suffix that Unity gives to materials instanced at runtime, so
      // a hit collider's material name matches directly. Two entries with the same material name
      // make Add throw.
      string _itemName = bulletImpactInfo[i].Material.name + " (Instance)";
      
      // ImpactInfo is a struct, so _info is a copy; setting its ID and name changes only the copy
      // that goes into both dictionaries.
      ImpactInfo _info = bulletImpactInfo[i];
      _info.setID(i);
      _info.setName(_itemName);

      impactObjects.Add(_itemName, _info);
      netImpactObjects.Add(i, _info);
    }

    // From here on the two dictionaries are the only source of entries, and bulletImpactInfo stays
    // null.
    bulletImpactInfo.Clear();
    bulletImpactInfo = null;
  }

  [PunRPC]
  public void NetSpawnBulletHitEffect(Vector3 position, Vector3 normal, byte matID)
  {
    int _matID = matID;

    if (netImpactObjects.ContainsKey(_matID))
    {
      // A remote hit spawns nothing unless the entry has at least one decal and one hit effect,
      // whereas the local path below checks each of them separately.
      if (netImpactObjects[_matID].decals.Length > 0)
      {
        if (netImpactObjects[_matID].hitEffects.Length > 0)
        {
          int decalIndex = UnityEngine.Random.Range(0, netImpactObjects[_matID].decals.Length);
          int hitEffectIndex = UnityEngine.Random.Range(0, netImpactObjects[_matID].hitEffects.Length);
          // With an empty sound array, Random.Range(0, 0) returns 0; that index is then never used
          // because of the length check below.
          int materialSoundEffectIndex = UnityEngine.Random.Range(0, netImpactObjects[_matID].sound.Length);
          Quaternion hitEffectRotation = Quaternion.FromToRotation(Vector3.forward, normal);
          Transform decalHolder = PoolManager.Spawn(netImpactObjects[_matID].decals[decalIndex], position, Quaternion.LookRotation(-normal)).transform;
          Transform newHitEffect = PoolManager.Spawn(netImpactObjects[_matID].hitEffects[hitEffectIndex], position, hitEffectRotation).transform;
          if (netImpactObjects[_matID].sound.Length < 1)
          {
            return;
          }
          AudioSource soundObject = newHitEffect.GetComponent<AudioSource>();
          soundObject.clip = netImpactObjects[_matID].sound[materialSoundEffectIndex];
          SoundManager.PlaySound(soundObject);
        }
      }
    }
    else
    {
      Debug.LogError("No Mat ID for " + _matID);
    }

  }


  public static void SpawnBulletHitEffect(Vector3 position, Vector3 normal, string pMat, Transform hitTransform, bool replicate = false, float spawnRate = 1)
  {

    // An empty material name falls back to the "Default (Instance)" entry, so the list needs a
    // material named Default for such hits.
    if (pMat == string.Empty)
    {
      pMat = "Default (Instance)";
    }

    if (ImpactManager.GetInstance().impactObjects.ContainsKey(pMat))
    {
      // Throttle: sending sets the next allowed time to now plus spawnRate. For example, at
      // Time.time 10 with spawnRate 1, the next RPC can go only after 11. Local effects below
      // still spawn on every call.
      if (replicate && Time.time > ImpactManager.GetInstance().lastNetEffectSpawnTime)
      {
        // The list index is cast to byte, so only indices 0 to 255 arrive unchanged. The Others
        // target leaves out this client, which spawns its own copy below.
        ImpactManager.GetInstance().myView.RPC("NetSpawnBulletHitEffect", PhotonTargets.Others, position, normal, (byte)ImpactManager.GetInstance().impactObjects[pMat].netID);
        ImpactManager.GetInstance().lastNetEffectSpawnTime = Time.time + spawnRate;

      }

      if (ImpactManager.GetInstance().impactObjects[pMat].decals.Length > 0)
      {
        int decalIndex = UnityEngine.Random.Range(0, ImpactManager.GetInstance().impactObjects[pMat].decals.Length);
        // LookRotation(-normal) points the decal's forward axis into the surface.
        Transform replicatedHolder = PoolManager.Spawn(ImpactManager.GetInstance().impactObjects[pMat].decals[decalIndex], position, Quaternion.LookRotation(-normal)).transform;
      }

      if (ImpactManager.GetInstance().impactObjects[pMat].hitEffects.Length > 0)
      {
        // FromToRotation turns the effect's forward axis to point along the surface normal.
        Quaternion hitEffectRotation = Quaternion.FromToRotation(Vector3.forward, normal);
        int materialSoundEffectIndex = UnityEngine.Random.Range(0, ImpactManager.GetInstance().impactObjects[pMat].sound.Length);
        int hitEffectIndex = UnityEngine.Random.Range(0, ImpactManager.GetInstance().impactObjects[pMat].hitEffects.Length);
        Transform effectedHolder = PoolManager.Spawn(ImpactManager.GetInstance().impactObjects[pMat].hitEffects[hitEffectIndex], position, hitEffectRotation).transform;
        if (ImpactManager.GetInstance().impactObjects[pMat].sound.Length < 1)
        {
          return;
        }
        // The clip plays through the AudioSource on the spawned hit-effect object, so each
        // hit-effect prefab used with sounds needs that component.
        AudioSource soundObject = effectedHolder.GetComponent<AudioSource>();
        soundObject.clip = ImpactManager.GetInstance().impactObjects[pMat].sound[materialSoundEffectIndex];
        SoundManager.PlaySound(soundObject);
      }
    }
    else
    {
      Debug.LogError("No Physic Mat for " + pMat);
    }
  }

  [Serializable]
  public struct ImpactInfo
  {
    [SerializeField]
    public string name;
    [SerializeField]
    public PhysicMaterial Material;
    [SerializeField]
    public GameObject[] decals;
    [SerializeField]
    public GameObject[] hitEffects;
    [SerializeField]
    public AudioClip[] sound;

    [HideInInspector]
    public int netID;
    [HideInInspector]
    public string netName;

    public override string ToString()
    {
      return name;
    }

    public void setID(int _id)
    {
      netID = _id;
    }

    public void setName(string newName)
    {
      netName = newName;
    }
  }
}

/*
 * Weapon prefabs are made once by RegisterWeaponPrefabs and kept in weaponPrefabs by id, and
 * BuildCombat hands that set to the inventory manager. Each weapon gets a WeaponObject and a gun
 * with its muzzle flash, sounds and part points, and Fill gives the rest of their unset fields a
 * value. BuildCombat also sets up reload sounds, pooling, impact effects and four walls. AddCombat
 * and DressCharacterModel add the combat components of a player and of a character model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The match's combat: the in-match weapons (a rifle, a shotgun, a pistol) with their bullet and impact effects, the
// managers that pool, reload and hit with them, walls to shoot at, and the player's and character models' combat
// parts. Layers: 2 the local player's hitboxes, 8 players, 9 weapons; bullets miss them.
public static partial class Scenes
{
    /// <summary>
    /// Weapon prefabs by id; filled before BuildCombat copies them into the inventory.
    /// </summary>
    static readonly Dictionary<string, GameObject> weaponPrefabs = new Dictionary<string, GameObject>();
    static GameObject bulletHole, hitEffect;

    static partial void RegisterWeaponPrefabs()
    {
        // Cleared so that running the registration again leaves only this run's prefabs.
        weaponPrefabs.Clear();
        GameObject bullet = SceneKit.Prefab("Bullet");
        bullet.AddComponent<TrailRenderer>();
        bullet.AddComponent<GunBullet>();
        bulletHole = SceneKit.Prefab("BulletHole");
        hitEffect = SceneKit.Prefab("HitEffect");
        hitEffect.AddComponent<AudioSource>();
        // The id names both the prefab and its shot sound, e.g. "ACR" looks up "ACRShot"; all
        // three share one bullet prefab.
        WeaponPrefab<SingleShot>("ACR", WeaponType.TwoHanded, WeaponObject.FireType.Rifle, bullet);
        WeaponPrefab<PumpShot>("Saiga", WeaponType.TwoHanded, WeaponObject.FireType.Shotgun, bullet);
        WeaponPrefab<SingleShot>("Makarych", WeaponType.OneHanded, WeaponObject.FireType.Pistol, bullet);
    }

    static void WeaponPrefab<T>(string id, WeaponType type, WeaponObject.FireType fireType, GameObject bullet) where T : Gun
    {
        GameObject prefab = SceneKit.Prefab(id);
        // The muzzle flash sits 0.8 units ahead along the prefab's local forward axis.
        GameObject flash = Under(prefab, "Flash", new Vector3(0, 0, 0.8f));
        GameObject proxySound = Under(prefab, "ProxySound", Vector3.zero);
        GameObject oneShot = Under(prefab, "OneShot", Vector3.zero);
        WeaponObject weapon = prefab.AddComponent<WeaponObject>();
        weapon.weaponType = type;
        weapon.fireType = fireType;
        // One local point per WeaponPosition value, so a lookup by any position finds an entry.
        weapon.weaponLocalPoints = new Dictionary<WeaponObject.WeaponPosition, WeaponObject.WeaponLocalPoint>();
        foreach (WeaponObject.WeaponPosition position in Enum.GetValues(typeof(WeaponObject.WeaponPosition)))
        {
            weapon.weaponLocalPoints[position] = new WeaponObject.WeaponLocalPoint();
        }
        weapon.partLocation = new Dictionary<WeaponPartType, Transform>();
        foreach (WeaponPartType part in new[] { WeaponPartType.Muzzle, WeaponPartType.Sight, WeaponPartType.Grip })
        {
            // Each of the three parts gets an empty child at the origin.
            weapon.partLocation[part] = Under(prefab, part.ToString(), Vector3.zero).transform;
        }
        T gun = prefab.AddComponent<T>();
        gun.bullet = bullet;
        gun.fireSound = Asset<AudioClip>(id + "Shot");
        // One sprite array is used for both the front and the side flashes.
        Sprite[] sprites = { Asset<Sprite>("MuzzleFlash") };
        gun.muzzle = new Gun.Muzzle
        {
            MuzzleGo = flash,
            forwardMuzzle = Under(flash, "Forward", Vector3.zero).AddComponent<SpriteRenderer>(),
            sideMuzzle = Under(flash, "Side", Vector3.zero).AddComponent<SpriteRenderer>(),
            topMuzzle = Under(flash, "Top", Vector3.zero).AddComponent<SpriteRenderer>(),
            randomMuzzleSprite = sprites,
            randomMuzzleSideSprite = sprites
        };
        oneShot.AddComponent<AudioSource>();
        // The one-shot sound handler sits on the OneShot child, next to the AudioSource added just
        // before it.
        gun.weaponFireSounds = new Gun.WeaponFireSounds { fireType = Gun.WeaponFireSounds.FireType.Single, oneShotFire = new List<AudioClip>(), oneShotSoundhandler = oneShot.AddComponent<GunSoundHandle>() };
        proxySound.AddComponent<AimSound.GunSoundSource>().audioSource = proxySound.AddComponent<AudioSource>();
        // Depth 1: the fields set above are kept, other unset fields get values, and a component
        // made for a reference has none of its own component references made.
        SceneKit.Fill(weapon, 1);
        SceneKit.Fill(gun, 1);
        weaponPrefabs[id] = prefab;
    }

    static GameObject Under(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    static partial void BuildCombat(SceneKit kit)
    {
        GameObject managers = kit.Root("Combat");
        In_Game_WeaponManager reloads = kit.Add<In_Game_WeaponManager>(managers);
        reloads.weaponReloadTypes = new List<In_Game_WeaponManager.WeaponReloadType>();
        foreach (WeaponObject.FireType fireType in Enum.GetValues(typeof(WeaponObject.FireType)))
        {
            // One reload entry per FireType, with its equip clip named after it, e.g.
            // "EquipRifle".
            reloads.weaponReloadTypes.Add(new In_Game_WeaponManager.WeaponReloadType { reloadType = fireType, equipAudioClip = Asset<AudioClip>("Equip" + fireType) });
        }
        TempInventoryManager inventory = kit.Add<TempInventoryManager>(managers);
        inventory.allWeapons = new List<TempInventoryManager.WeaponInfoo>();
        foreach (KeyValuePair<string, GameObject> weapon in weaponPrefabs)
        {
            // The inventory lists every registered weapon in the dictionary's order.
            inventory.allWeapons.Add(new TempInventoryManager.WeaponInfoo { id = weapon.Key, gameobject = weapon.Value });
        }
        kit.Add<PoolManager>(managers);

        GameObject impacts = kit.Root("Impacts");
        kit.Add<PhotonView>(impacts);
        ImpactManager impactManager = kit.Add<ImpactManager>(impacts);
        // Clears bits 2, PlayerLayer and the weapon layer and keeps every other bit set, so bullet
        // rays ignore hitboxes of the local player, players and weapons.
        impactManager.bulletLayerMask = ~(1 << 2 | 1 << PlayerLayer | 1 << (int)ULD_CollisionLayerType.LayerCharacterWeapon);
        impactManager.bulletImpactInfo = new List<ImpactManager.ImpactInfo> { new ImpactManager.ImpactInfo
        {
            name = "Default",
            Material = new PhysicMaterial("Default"),
            decals = new[] { bulletHole },
            hitEffects = new[] { hitEffect },
            sound = new[] { Asset<AudioClip>("Impact") }
        } };

        GameObject walls = kit.Root("Walls");
        for (int i = 0; i < 4; i++)
        {
            CapsuleCollider wall = kit.Add<CapsuleCollider>(walls, "Wall" + i);
            wall.transform.rotation = Quaternion.Euler(0, 90 * i, 0);
            // Rotating (0,0,80) by i times 90 degrees about Y places the walls at (0,0,80),
            // (80,0,0), (0,0,-80) and (-80,0,0).
            wall.transform.position = wall.transform.rotation * new Vector3(0, 0, 80);
            // Direction 0 lays each capsule along its local X axis; with height 160, the four
            // walls close a square 160 units wide around the origin.
            wall.direction = 0;
            wall.radius = 3;
            wall.height = 160;
        }
    }

    // The player's root: health and weapons.
    static partial void AddCombat(GameObject player)
    {
        player.AddComponent<DamageReceiver>();
        player.AddComponent<PlayerInventory>();
    }

    // A character model in a match: animator, hands and holsters for the weapons, the camera point, the name tag,
    // the zone trigger, and hitboxes on the hips and the head.
    static partial void DressCharacterModel(GameObject model, CharacterModel character)
    {
        model.AddComponent<Animator>();
        model.AddComponent<PlayerAnimator>();
        character.rightHand = Under(model, "RightHand", new Vector3(0.3f, 1.3f, 0.3f)).transform;
        character.leftHand = Under(model, "LeftHand", new Vector3(-0.2f, 1.3f, 0.5f)).transform;
        character.backHolster = Under(model, "BackHolster", new Vector3(0, 1.4f, -0.2f)).transform;
        character.legHolster = Under(model, "LegHolster", new Vector3(0.2f, 0.9f, 0)).transform;
        character.Spine = Under(model, "Spine", new Vector3(0, 1.2f, 0)).transform;
        character.defaultCameraPosition = Under(model, "CameraPosition", new Vector3(0.5f, 1.7f, -2f)).transform;
        // The model's copy reference points back at itself.
        character.copyModel = character;
        // Gives the name tag's component values for whatever it still lacks, one level deep.
        SceneKit.Fill(character.uiObject, 1);
        GameObject trigger = Under(model, "PlayerTrigger", new Vector3(0, 1, 0));
        // The tag and layer let the trigger be told apart from the hitboxes, which use the
        // "Hitbox" tag.
        trigger.tag = "PlayerTrigger";
        trigger.layer = PlayerLayer;
        trigger.AddComponent<CapsuleCollider>().isTrigger = true;
        trigger.AddComponent<PlayerTrigger>();
        character.playerTrigger = trigger;
        // Hips at 1 m with a capsule 0.9 high; head at 1.7 m with a capsule 0.3 high.
        HitBoxBone(model, HumanBodyBones.Hips, 1f, 0.9f);
        HitBoxBone(model, HumanBodyBones.Head, 1.7f, 0.3f);
    }

    static void HitBoxBone(GameObject model, HumanBodyBones bone, float height, float size)
    {
        // Each hitbox is named after its bone and has a Rigidbody, a capsule of radius 0.2, and a
        // HitBox naming that bone.
        GameObject hitBox = Under(model, bone.ToString(), new Vector3(0, height, 0));
        hitBox.tag = "Hitbox";
        hitBox.AddComponent<Rigidbody>();
        CapsuleCollider collider = hitBox.AddComponent<CapsuleCollider>();
        collider.radius = 0.2f;
        collider.height = size;
        hitBox.AddComponent<HitBox>().bodyMask = bone;
    }
}

/*
 * Moves a pooled bullet in a straight line and finds hits by raycasting over the distance covered
 * since the last check. The owner's copy is armed through setupBullet and a remote copy through
 * proxySetupBullet; both wait for the end of the frame, and Update does nothing until then. Only
 * the owner's copy applies damage, shows hit feedback and spawns impact effects, but both copies
 * stop at the hit point. DestroyBullet returns the object to the pool after a hit, when the bullet
 * leaves its range, or when the despawn timer started in OnEnable runs out.
 */
using UnityEngine;
using System.Collections;

public partial class GunBullet : MonoBehaviour
{
    public float speed = 300f;
    /// <summary>
    /// Set on the first hit so that later checks cannot hit again; reset in OnEnable for the next
    /// use from the pool.
    /// </summary>
    bool isHit = false;
    float damageAmount = 0;
    [Header("Destroy")]
    public float despawnTime = 5;
    TrailRenderer trail;
    bool isMultiplayer = false;
    float bulletRange = 300;
    bool isOwner = false;
    /// <summary>
    /// Guards DestroyBullet, so a bullet reached by both the hit delay and the despawn timer is
    /// despawned only once.
    /// </summary>
    bool isLive = true;
    bool isSetup = false;
    bool shotGunBullet = false;
    DamageReceiver.DamageType damageType;


    void Awake()
    {
        trail = GetComponent<TrailRenderer>();
        isMultiplayer = RougeGameManager.shouldReplicate();

    }

    private void MoveBullet()
    {
        if (velocity != Vector3.zero)
        {
            transform.Translate(velocity * Time.deltaTime, Space.World);
        }
    }


    private void Update()
    {
        if (!isSetup)
        {
            return;
        }

        // lastPos moves only inside CheckCollision, so short per-frame steps add up until the
        // bullet is more than 1 unit past it, e.g. steps of 0.4 trigger a check on the third frame
        // with distance 1.2.
        var distance = Vector3.Distance(transform.position, lastPos);
        if (distance > 1f)
        {
            this.CheckCollision(distance);
        }

        // Past the range, a final check covers the last segment, the pending timer is cancelled
        // and the bullet is despawned at once.
        if (Vector3.Distance(transform.position, startingPosition) > bulletRange)
        {
            CheckCollision(distance);
            CancelInvoke("DestroyBullet");
            DestroyBullet();
        }

        this.MoveBullet();
    }

    void CheckCollision(float distance)
    {

        RaycastHit hit;

        // Casts from lastPos along forward for the distance travelled; velocity follows forward,
        // so the ray covers exactly the path moved since the last check.
        if (!isHit && Physics.Raycast(lastPos, transform.forward, out hit, distance, (int)NetworkSingleton<ImpactManager>.GetInstance().bulletLayerMask))
        {


            isHit = true;
            // Snaps to the hit point and stops, so the bullet and its trail end on the surface.
            transform.position = hit.point;
            velocity = Vector3.zero;

            if (hit.transform.CompareTag("Hitbox"))
            {
                if (isOwner)
                {
                    HitBox hitBox = hit.transform.GetComponent<HitBox>();
                    if (hitBox != null)
                    {
                        // The hitmarker sound and crosshair marker show only when Damage reports
                        // true.
                        if (hitBox.Damage(shootPosition, damageAmount, damageType))
                        {
                            Singleton<AudioManager>.GetInstance().PlaySound(AudioManager.GameSoundEventType.Hitmarker, 0);
                            CrosshairController.Instance.ShowHitMarker();
                        }
                    }
                }
            }
            else
            {
                //Spawn Bullethole
                if (isOwner)
                {
                    // The 0.01 offset along the normal lifts the effect slightly off the surface
                    // it is placed on.
                    var hitPos = hit.point + hit.normal * 0.01f;
                    ImpactManager.SpawnBulletHitEffect(hitPos, hit.normal, hit.collider.material.name, hit.transform, true);
                }

            }


            // Replaces the long despawn timer with a 0.1 s delay, so the bullet stays briefly at
            // the hit point before it returns to the pool.
            CancelInvoke("DestroyBullet");
            Invoke("DestroyBullet", 0.1f);

        }

        lastPos = transform.position;
    }


    void OnEnable()
    {
        isHit = false;
        isLive = true;
        isSetup = false;
        // Fallback lifetime: a bullet that never hits or leaves its range is despawned after
        // despawnTime seconds.
        Invoke("DestroyBullet", despawnTime);
    }

    void OnDisable()
    {
        isSetup = false;
    }


    public void setupBullet(float _damageAmount, Vector3 position, float range, DamageReceiver.DamageType _damageType = DamageReceiver.DamageType.Bullet)
    {

        if (trail)
        {
            trail.Clear();
        }
        StartCoroutine(SetupBullet(_damageAmount, position, range, _damageType));

    }

    IEnumerator SetupBullet(float _damageAmount, Vector3 position, float range, DamageReceiver.DamageType _damageType = DamageReceiver.DamageType.Bullet)
    {
        isSetup = false;
        // Direction and start position are read only after the end of the current frame.
        yield return new WaitForEndOfFrame();

        velocity = speed * transform.forward;
        damageAmount = _damageAmount;
        shootPosition = position;
        bulletRange = range;
        startingPosition = transform.position;
        lastPos = startingPosition;

        // Kept on the instance; ProxySetupBullet later derives its damage type from this flag.
        shotGunBullet = _damageType == DamageReceiver.DamageType.ShotgunBullet;

        damageType = _damageType;

        if (trail)
        {
            trail.Clear();
        }
        isSetup = true;
        isOwner = true;
        isLive = true;
    }

    public void proxySetupBullet(float range)
    {
        StartCoroutine(ProxySetupBullet(range));
    }

    IEnumerator ProxySetupBullet(float range)
    {
        isSetup = false;
        yield return new WaitForEndOfFrame();

        this.velocity = this.speed * this.transform.forward;
        this.bulletRange = range;
        this.startingPosition = transform.position;
        this.lastPos = this.startingPosition;
        // Uses whatever shotGunBullet value this pooled instance last had, which is false unless
        // an owner setup set it.
        this.damageType = shotGunBullet ? DamageReceiver.DamageType.ShotgunBullet : DamageReceiver.DamageType.Bullet;
        isOwner = false;
        isLive = true;
        isSetup = true;
    }

    void DestroyBullet()
    {
        if (!isLive)
        {
            return;
        }

        if (trail)
        {
            trail.Clear();
        }

        isLive = false;
        // Clearing isSetup stops Update from moving or checking the bullet while it sits in the
        // pool.
        isSetup = false;

        // Return to pool..
        PoolManager.Despawn(this.gameObject);
    }
}

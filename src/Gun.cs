/*
 * Runs one firearm: shots fired by the local player, replayed shots from other players, ammo and
 * reloads, fire sounds and muzzle effects. InitializeWeapon must run first; it copies the stats
 * into gunData and sets initialize. Select sets selected, and both flags gate FireOneShot,
 * FireMultipleShots and Reload. A local shot aims a ray from the screen centre, spawns a pooled
 * bullet that carries damage, spends a round and starts a reload when the magazine empties. A
 * replayed shot spawns bullets along a seeded spray pattern, with only a range and no damage, and
 * then plays sound, animation and muzzle flash. The sound classes share fireState: PlayFireSound
 * starts a loop, and StopFire fades it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using CodeStage.AntiCheat.ObscuredTypes;

public class Gun : MonoBehaviour {
    [FoldoutGroup("Weapon Data")]
    public EncrpytedGunData gunData;

    #region Sound
    [FoldoutGroup("Sound")]
    public AudioSource weaponAudioSource;
    [FoldoutGroup("Sound")]
    public AudioClip fireSound;
    [FoldoutGroup("Sound")]
    public List<AudioClip> allFireSound;
    [FoldoutGroup("Sound")]
    public float soundFadeOutTime = 0.5f; // time sound plays after shooting
    public float soundResestTime = 0.5f;// how long till sound is reset

    [FoldoutGroup("Sound")]
    public WeaponAudioClips weaponAudioClips;
    [FoldoutGroup("Sound")]
    [Space(5)]
    public WeaponFireSounds weaponFireSounds;

    // New gun sound system
    public GunAudioSource gunAudioSource;
    #endregion

    #region Muzzle
    /// <summary>
    /// Serialized bundle of the muzzle visuals. MuzzleGo is shown for a single short burst per shot
    /// by MuzzleFlash, and casings are spawned only when usesCasing is set.
    /// </summary>
    [System.Serializable]
    public class Muzzle {
        public GameObject MuzzleGo;
        [Space(1)]
        public Light lightFlash;
        [Space(1.2f)]
        [Header("Muzzle Sprite List")]
        public SpriteRenderer forwardMuzzle;
        public SpriteRenderer sideMuzzle;
        public SpriteRenderer topMuzzle;
        [Space(1)]
        public Sprite[] randomMuzzleSideSprite;
        public Sprite[] randomMuzzleSprite;
        [Header("Casing prefab")]
        [Space(1)]
        public bool usesCasing;
        public Transform casingSpawnPoint;
        public GameObject casingPrefab;
        /// <summary>
        /// Seconds to wait after the flash before the casing is spawned.
        /// </summary>
        public float boltOrPumpDelay;
        [Space(1)]
        [Header("Particle systems")]
        public ParticleSystem shotgunSparks;
        public ParticleSystem gunSmoke;
        public ParticleSystem heatParticles;

        /// <summary>
        /// Turns the flash light off at startup. Nothing below turns it back on.
        /// </summary>
        public void Init() {
            if (lightFlash) lightFlash.enabled = false;
        }

    }
    #endregion

    [FoldoutGroup("Muzzle")]
    public Muzzle muzzle;

    #region Weapon Sound
    /// <summary>
    /// Holds the fire-sound setup and the loop state that PlayFireSound, StopFire and
    /// ResetFireSound all read and write.
    /// </summary>
    [System.Serializable]
    public class WeaponFireSounds 
    {
        public enum FireType
        {
            Loop,
            Single
        }

        public enum FireState
        {
            None,
            OneShot,
            LoopShot
        }
        public FireType fireType = FireType.Loop;
        
        /// <summary>
        /// The looping path is used only when a loop source is assigned and the type is Loop. If
        /// the type is Loop but there is no source, PlayFireSound falls back to one-shots.
        /// </summary>
        public bool usesSystem
        {
            get
            {
                return (loopFireSource != null && fireType == FireType.Loop);
            }
        }

        [ShowIf("usesLoop", true)]
        public FireState fireState;
        [ShowIf("usesLoop", false)]
        public List<AudioClip> oneShotFire;
        public GunSoundHandle oneShotSoundhandler;
        public float oneShotFadeOutTime = 1;

        /// <summary>
        /// Picks a shorter fade when firing stops soon after it started. Example: the loop started
        /// at 10.0 and firstShotTime is 0.1. A stop at 10.05 fades over loopFadeOutTime_Start
        /// (0.1), and a stop at 10.5 fades over loopFadeOutTime_End (0.2).
        /// </summary>
        public float loopFadeOutTime
        {
            get
            {
                return Time.time < startShootTime + firstShotTime ? loopFadeOutTime_Start : loopFadeOutTime_End;
            }
        }
        [ShowIf("usesLoop", true)]
        public GunSoundHandle loopFireSource;
        [ShowIf("usesLoop", true)]
        [Header("Loop")]
        [Space(5)]
        public float firstShotTime = 0.1f;
        [ShowIf("usesLoop", true)]
        public float loopFadeOutTime_Start = 0.1f;
        [ShowIf("usesLoop", true)]
        public float loopFadeOutTime_End = 0.2f;
        /// <summary>
        /// Set by Shoot when the loop starts. loopFadeOutTime compares against it.
        /// </summary>
        float startShootTime;

        /// <summary>
        /// Odin's ShowIf uses this to show the loop fields or the one-shot list in the inspector.
        /// It checks only the type, not whether a source is assigned.
        /// </summary>
        public bool usesLoop
        {
            get
            {
                return fireType == FireType.Loop;
            }
        }

        public void Shoot()
        {
            startShootTime = Time.time;
        }
    }

    [System.Serializable]
    public class WeaponAudioClips
    {
        public AudioClip fireSound;
        public AudioClip magInClip;
        public AudioClip magOutClip;
        public AudioClip boltBackClip;
        public AudioClip boltReleaseClip;
    }
    #endregion

    [FoldoutGroup("Gameobject")]
    public GameObject bullet;

    // fire
    protected Transform myTransform;
    protected WeaponObject weaponObject;
    protected PlayerInventory inventory;

    /// <summary>
    /// Time of the previous replayed spray shot. GetSprayDirection uses it to decide whether the
    /// pattern restarts.
    /// </summary>
    float lastFireTime = 0;
    float lastSoundFireTime = 0;


    /// <summary>
    /// Position in sprayPatterns for replayed shots. GetSprayDirection advances it and wraps it.
    /// </summary>
    [ShowInInspector]
    int sprayPatternIndex = 0;

    [FoldoutGroup("Weapon Info")]
    public int roundsLeft;
    [FoldoutGroup("Weapon Info")]
    public int ammoReserve;
    [ShowInInspector]
    protected virtual int currRoundsLeft {

        get {
            return roundsLeft / (int)gunData.pelletCount;
        }
    }

    protected virtual int maxRoundsLeft {
        get {
            return ammoReserve / (int)gunData.pelletCount;
        }
    }

    protected bool initialize;
    protected bool selected;
    /// <summary>
    /// Set to Time.time plus fireRate after each shot. It is not checked in this class.
    /// </summary>
    protected float nextFireTime;

    [ShowInInspector]
    private List<SprayPattern> sprayPatterns;
    /// <summary>
    /// The muzzle transform, assigned in Awake. Every bullet, ray and casing position is taken from
    /// it.
    /// </summary>
    private Transform shootPoint;
    protected bool _isReloading = false;
    private DamageReceiver.DamageType damageType;
    bool isMine = false;

    [System.Serializable]
    public class SprayPattern {
        public Vector3 forward;
    }

    private AimSound.GunSoundSource proxyGunSound;
    private int lastProxyShootTime;
    private bool isProxyFiring;

    public DebugUtilities.DebugState debugState = DebugUtilities.DebugState.None;
    public bool isPrimary = true;

    protected void Awake() {

        // shootPoint must be set here, before Start reads it to size checkLenght.
        currentFireSoundIndex = 0;
        shootPoint = muzzle.MuzzleGo.transform;
        proxyGunSound = GetComponentInChildren<AimSound.GunSoundSource>();
        muzzle.Init();
    }
    /// <summary>
    /// The 2.5 default is replaced in Start.
    /// </summary>
    float checkLenght = 2.5f;
    protected virtual void Start() {
        // transform.forward is unit length, so this is always 0.75 + 0.5 = 1.25. The blocking ray
        // starts 0.75 behind the muzzle, so it reaches 0.5 past it.
        checkLenght = (Mathf.Abs((shootPoint.position + shootPoint.forward * 0.75f - (shootPoint.position)).magnitude)) + 0.5f;
        // Hidden until MuzzleFlash shows it for a shot.
        muzzle.MuzzleGo.SetActive(false);
    }

    #region EditorOnly
    [Button]
    void GetAudioSources() {

        if (weaponAudioSource == null) {
            GameObject g = new GameObject( "Weapon Audio Source");
            g.transform.parent = transform;
            g.transform.localPosition = Vector3.zero;
            g.transform.localEulerAngles = Vector3.zero;
            g.gameObject.layer = transform.gameObject.layer;

            weaponAudioSource = g.AddComponent<AudioSource>();
            weaponAudioSource.volume = 0.5f;
            weaponAudioSource.minDistance = 1.0f;
            weaponAudioSource.maxDistance = 30.0f;
            weaponAudioSource.spatialBlend = 1;
            weaponAudioSource.rolloffMode = AudioRolloffMode.Logarithmic;
        }
        else {
            if (GetComponent<AudioSource>() != null) {
                weaponAudioSource.outputAudioMixerGroup = GetComponent<AudioSource>().outputAudioMixerGroup;
                Destroy(GetComponent<AudioSource>());
            }
        }


    }

    private void CreateButtonSound() {

    }
    #endregion

    /// <summary>
    /// Called from StopFire only while the state is LoopShot. The loop is faded and the reverb tail
    /// is played, and OneShot needs no cleanup. The state goes back to None at the end, so the next
    /// PlayFireSound can restart the loop.
    /// </summary>
    void ResetFireSound() {
        switch (weaponFireSounds.fireState) {
            case WeaponFireSounds.FireState.None:
                weaponFireSounds.loopFireSource.FadeOut(weaponFireSounds.loopFadeOutTime);
                PlayReverb();
                break;
            case WeaponFireSounds.FireState.OneShot:
                break;
            case WeaponFireSounds.FireState.LoopShot:
                weaponFireSounds.loopFireSource.FadeOut(weaponFireSounds.loopFadeOutTime);
                PlayReverb();
                break;
        }

        weaponFireSounds.fireState = WeaponFireSounds.FireState.None;
    }

    void PlayReverb() {
        weaponFireSounds.oneShotSoundhandler.Play(weaponFireSounds.oneShotFadeOutTime);
    }

    int currentFireSoundIndex = 0;

    /// <summary>
    /// In loop mode the loop starts only from the None state. Further calls while in LoopShot do
    /// nothing until StopFire resets the state. In one-shot mode, a clip is picked at random from
    /// oneShotFire, and the single fireSound is used when that list is empty.
    /// </summary>
    public void PlayFireSound() {

        if (weaponFireSounds.usesSystem) {
            if (weaponFireSounds.fireState == WeaponFireSounds.FireState.None) {
                weaponFireSounds.loopFireSource.Play();
                weaponFireSounds.Shoot();
                weaponFireSounds.fireState = WeaponFireSounds.FireState.LoopShot;
            }
        }
        else {
            if (weaponFireSounds.oneShotFire.Count > 0) {
                // The integer Random.Range excludes its upper bound, so the index stays within 0
                // to Count-1.
                currentFireSoundIndex = Random.Range(0, weaponFireSounds.oneShotFire.Count );
                weaponFireSounds.oneShotSoundhandler.PlayOneShot(weaponFireSounds.oneShotFire[currentFireSoundIndex]);
            }
            else {
                weaponFireSounds.oneShotSoundhandler.PlayOneShot(fireSound);
            }

        }

    }

    private void Update() {

        // Once ProxyWeaponFire sets isProxyFiring, ProxyFire runs every frame until StopProxyFire
        // clears it.
        if (isProxyFiring) ProxyFire();
    }

    /// <summary>
    /// This base version only logs and reports that no shot was fired.
    /// </summary>
    public virtual bool Fire(bool skipRaycast = false) {
        Debug.Log("Fire");
        return false;
    }

    public virtual bool ProxyFire() {
        return false;
    }

    public void StopFire() {
        if (weaponFireSounds.fireState == WeaponFireSounds.FireState.LoopShot) {
            ResetFireSound();
        }
    }


    #region Proxy Shooting
    /// <summary>
    /// Replays a remote shot: one visual bullet per pellet, then sound, then the fire animation and
    /// muzzle flash. The child GunSoundSource found in Awake is used when present, and
    /// PlayFireSound when it is not.
    /// </summary>
    public void proxyGunFire() {

        for (int x = 0; x < gunData.pelletCount; x++) {
            FireOneProxyShot();
        }

        if (proxyGunSound) {
            PlayProxyFire();
        }
        else {
            PlayFireSound();
        }

        weaponObject.PlayProxyFireAnim();
        showMuzzleFlash();
    }

    /// <summary>
    /// Starts the remote gun sound once and turns on per-frame ProxyFire calls. Calls made while it
    /// is already firing change nothing.
    /// </summary>
    public void ProxyWeaponFire() {
        if (!isProxyFiring) {
            proxyGunSound.Play();
            isProxyFiring = true;
        }
    }

    /// <summary>
    /// Keeps the remote sound running while shots keep arriving. Each shot cancels the pending stop
    /// and schedules a new one fireRate + 0.1 s later. Example: with fireRate 0.1, the stop is due
    /// 0.2 s after a shot, and the next shot 0.1 s later pushes it back. Slower guns (fireRate
    /// above 0.15) restart the sound on each shot.
    /// </summary>
    void PlayProxyFire() {
        CancelInvoke("StopProxyFire");
        if (gunData.fireRate > 0.15f && isProxyFiring) {
            proxyGunSound.Stop();
            proxyGunSound.Play();
        }

        Invoke("StopProxyFire", (float)gunData.fireRate + 0.1f);
    }

    public void StopProxyFire() {
        isProxyFiring = false;
        proxyGunSound.Stop();
    }

    /// <summary>
    /// Aims a remote bullet without the remote player's camera, using fixed offsets in muzzle
    /// space. A probe ray from behind and above the muzzle picks the impact point, and the bullet
    /// heads there. On a miss, it heads to a point 17 units ahead, shifted by the next
    /// spray-pattern offset. The bullet gets only the range.
    /// </summary>
    public void FireOneProxyShot() {
        Vector3 sprayDir = GetSprayDirection();

        Vector3 dir = new Vector3();

        RaycastHit hit;

        // InverseTransformPoint of the muzzle's own position is the zero vector, so aimPos is just
        // (2, -0.6, 17) in muzzle space.
        Vector3 aimPos = new Vector3(2, -0.6f, 17) + shootPoint.InverseTransformPoint(shootPoint.position);
        Vector3 aimVec = shootPoint.TransformPoint(aimPos) + sprayDir;
        Vector3 fireVec = shootPoint.TransformPoint(new Vector3(0.4f, 0.5f, -1.9f));
        Vector3 firedir = shootPoint.TransformDirection(new Vector3(0.1f, -0.1f, 1));

        if (Physics.Raycast(fireVec, firedir, out hit, (float)gunData.range, NetworkSingleton<ImpactManager>.GetInstance().bulletLayerMask)) {
            dir = (hit.point - shootPoint.position);
            dir = dir.normalized;
        }
        else {
            dir = (aimVec - shootPoint.position);
            dir = dir.normalized;
        }


        Quaternion newDir = Quaternion.LookRotation(dir);
        GunBullet newBullet = PoolManager.Spawn(bullet, shootPoint.position, newDir).GetComponent<GunBullet>();
        newBullet.proxySetupBullet((float)gunData.range);
    }

    #endregion
    /// <summary>
    /// Fires one local round. A short ray from just behind the muzzle catches anything pressed
    /// against the barrel and applies the hit directly, with no bullet. Otherwise a bullet flies
    /// toward whatever the spread-offset screen-centre ray hits. If that ray hits nothing, the
    /// bullet flies toward the camera rig's aim target. The round, recoil, HUD update and network
    /// notice happen on both paths.
    /// </summary>
    protected virtual void FireOneShot(bool skipRaycast = false) {

        if (!initialize || !selected) {
            return;
        }

        if (roundsLeft > 0) {
            RaycastHit hit;
            if (!skipRaycast && Physics.Raycast(shootPoint.position - (shootPoint.forward * 0.75f), shootPoint.forward, out hit, checkLenght, NetworkSingleton<ImpactManager>.GetInstance().bulletLayerMask)) {
                LocalHit(hit);

                if (DebugUtilities.ShouldShouldDebug(debugState, DebugUtilities.DebugState.Minor)) {
                    Debug.DrawRay(shootPoint.position - (shootPoint.forward * 0.75f), shootPoint.forward * (checkLenght), Color.green, 1);
                }
            }
            else {

                if (DebugUtilities.ShouldShouldDebug(debugState, DebugUtilities.DebugState.Minor)) {
                    Debug.DrawRay(shootPoint.position - (shootPoint.forward * 0.75f), shootPoint.forward * (checkLenght), Color.red, 1);
                }

                Vector3 sprayDir = SprayDirection();

                // sprayDir is added in screen pixels here, and divided by 10 as a local offset on
                // the aim target below.
                Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + sprayDir);

                Transform _AimTarget = null;
                Vector3 dir = Vector3.zero;

                if (Physics.Raycast(ray, out hit, (float)gunData.range, NetworkSingleton<ImpactManager>.GetInstance().bulletLayerMask)) {
                    dir = (hit.point - shootPoint.position).normalized;
                }
                else {
                    _AimTarget = Singleton<GameCameraRig>.GetInstance().getAimTarget();

                    Vector3 newPoint = _AimTarget.TransformPoint(new Vector3(sprayDir.x / 10, sprayDir.y / 10, 0));
                    dir = (newPoint - shootPoint.position).normalized;
                }

                Quaternion newDir = Quaternion.LookRotation(dir);
                GunBullet newBullet = PoolManager.Spawn(bullet, shootPoint.position, newDir).GetComponent<GunBullet>();
                newBullet.setupBullet(gunData.weaponDamage, myTransform.position, (float)gunData.range, damageType);
            }

            inventory.NeworkFireWeapon();
            // The crosshair spread recovers over 0.6 × fireRate. Example: fireRate 0.1 gives 0.06
            // s.
            CrosshairController.Instance.Spread((float)gunData.spreadPerShot, (float)(gunData.fireRate - gunData.fireRate / 2.5f));
            roundsLeft--;
            Singleton<GameCameraRig>.GetInstance().Kick((float)gunData.kickAmount);
            Singleton<SlideSelector>.GetInstance().UpdateCurrAmmo(currRoundsLeft);
            // An empty magazine starts a reload on its own when reserve ammo remains.
            if (roundsLeft <= 0 && ammoReserve > 0) {
                inventory.ReloadWeapon();
            }

            nextFireTime = Time.time + (float)gunData.fireRate;
        }
    }

    /// <summary>
    /// Like FireOneShot, but fires up to amount rounds in one call, stopping once roundsLeft
    /// reaches zero. Spread, ammo count and the HUD update for each round, while recoil and the
    /// network notice happen once per call.
    /// </summary>
    protected virtual void FireMultipleShots(int amount=2, bool skipRaycast = false) {

        if (!initialize || !selected) {
            return;
        }

        List<Vector3> firstPos = new List<Vector3>();
        List<Vector3> firstDir = new List<Vector3>();


        for (int x = 0; x < amount; x++) {

            if (roundsLeft > 0) {
                RaycastHit hit;
                if (!skipRaycast && Physics.Raycast(shootPoint.position - (shootPoint.forward * 0.75f), shootPoint.forward, out hit, checkLenght, NetworkSingleton<ImpactManager>.GetInstance().bulletLayerMask)) {
                    LocalHit(hit);

                    if (DebugUtilities.ShouldShouldDebug(debugState, DebugUtilities.DebugState.Minor)) {
                        Debug.DrawRay(shootPoint.position - (shootPoint.forward * 0.75f), shootPoint.forward * (checkLenght), Color.green, 1);
                    }
                }
                else {

                    if (DebugUtilities.ShouldShouldDebug(debugState, DebugUtilities.DebugState.Minor)) {
                        Debug.DrawRay(shootPoint.position - (shootPoint.forward * 0.75f), shootPoint.forward * (checkLenght), Color.red, 1);
                    }

                    Vector3 sprayDir = SprayDirection();

                    Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + sprayDir);

                    Transform _AimTarget = null;
                    Vector3 dir = Vector3.zero;

                    if (Physics.Raycast(ray, out hit, (float)gunData.range, NetworkSingleton<ImpactManager>.GetInstance().bulletLayerMask)) {
                        dir = (hit.point - shootPoint.position).normalized;
                    }
                    else {
                        _AimTarget = Singleton<GameCameraRig>.GetInstance().getAimTarget();
                        Vector3 newPoint = _AimTarget.TransformPoint(new Vector3(sprayDir.x / 10, sprayDir.y / 10, 0));
                        dir = (newPoint - shootPoint.position).normalized;
                    }

                    Quaternion newDir = Quaternion.LookRotation(dir);
                    GunBullet newBullet = PoolManager.Spawn(bullet, shootPoint.position, newDir).GetComponent<GunBullet>();
                    newBullet.setupBullet(gunData.weaponDamage, myTransform.position, (float)gunData.range, damageType);

                    if (firstPos.Count < 3) {
                        firstPos.Add(shootPoint.position);
                        firstDir.Add(newBullet.transform.forward);
                    }
                }
                CrosshairController.Instance.Spread((float)gunData.spreadPerShot, (float)(gunData.fireRate - gunData.fireRate / 2.5f));
                roundsLeft--;
                Singleton<SlideSelector>.GetInstance().UpdateCurrAmmo(currRoundsLeft);
                if (roundsLeft <= 0 && ammoReserve > 0) {
                    inventory.ReloadWeapon();
                }

                nextFireTime = Time.time + (float)gunData.fireRate;
            }
        }
        Singleton<GameCameraRig>.GetInstance().Kick((float)gunData.kickAmount);
        inventory.NeworkFireWeapon();
    }

    /// <summary>
    /// Applies a direct hit from the short blocking ray. Hitbox-tagged objects take damage, and the
    /// hit marker plays only when Damage returns true. Other surfaces get an impact effect 0.01
    /// units off the surface along its normal, with the collider's physic material name passed
    /// along.
    /// </summary>
    void LocalHit(RaycastHit hit) {
        if (hit.transform.tag == "Hitbox") {
            HitBox localHit = hit.transform.GetComponent<HitBox>();
            if (localHit != null) {
                if (localHit.Damage(myTransform.position, gunData.weaponDamage, damageType)) {
                    Singleton<AudioManager>.GetInstance().PlaySound(AudioManager.GameSoundEventType.Hitmarker, 0f);
                    CrosshairController.Instance.ShowHitMarker();
                }
            }
        }
        else {
            Vector3 impactPos = hit.point + (hit.normal * 0.01f);
            ImpactManager.SpawnBulletHitEffect(impactPos, hit.normal, hit.collider.material.name, hit.transform);
        }
    }

    /// <summary>
    /// StopCoroutine with a string stops only coroutines started by name, which matches ReloadGun.
    /// The pending reload sounds are cancelled too, so none plays after the cancel.
    /// </summary>
    public void cancelReload() {
        StopCoroutine("Reload");
        CancelInvoke("PlayMagIn");
        CancelInvoke("PlayMagOut");
        CancelInvoke("PlayBoltBack");
        CancelInvoke("PlayBoltRelease");

        CrosshairController.Instance.EndReload();
        _isReloading = false;
    }


    public void ReloadGun() {
        // Stopping first keeps a single Reload coroutine running at a time.
        StopCoroutine("Reload");
        StartCoroutine("Reload");
    }

    /// <summary>
    /// Example: capacity 30 and roundsLeft 30 gives false, because the magazine is full.
    /// </summary>
    public bool canReload() {
        return !_isReloading && ammoReserve > 0 && roundsLeft < gunData.capacity;
    }

    public bool isReloading() {
        return _isReloading;
    }

    /// <summary>
    /// Refills after reloadTime. roundsNeeded is taken before the wait and clamped to the reserve
    /// after it. Example: capacity 30, 12 left and reserve 10 gives needed 18, clamped to 10,
    /// ending with 22 and 0. With no reserve, it skips to clearing the flag and still calls
    /// Reloaded. If the gun is not ready or is already reloading, it exits before any of that.
    /// </summary>
    protected virtual IEnumerator Reload() {
        if (!initialize || !selected || _isReloading) {
            yield break;
        }

        int roundsNeeded;
        if (ammoReserve > 0) {
            _isReloading = true;


            CrosshairController.Instance.StartReload((float)gunData.reloadTime);

            // The four reload sounds are scheduled by delay from the reload start, with timings
            // from the weapon type's reload settings. cancelReload cancels them by name.
            Invoke("PlayMagIn", Singleton<In_Game_WeaponManager>.GetInstance().GetWeaponReloadType(weaponObject.fireType).magInPlayTime);
            Invoke("PlayMagOut", Singleton<In_Game_WeaponManager>.GetInstance().GetWeaponReloadType(weaponObject.fireType).magOutPlayTime);

            Invoke("PlayBoltBack", Singleton<In_Game_WeaponManager>.GetInstance().GetWeaponReloadType(weaponObject.fireType).boltBackTime);
            Invoke("PlayBoltRelease", Singleton<In_Game_WeaponManager>.GetInstance().GetWeaponReloadType(weaponObject.fireType).boltReleaseTime);

            roundsNeeded = gunData.capacity - roundsLeft;
            yield return new WaitForSeconds((float)gunData.reloadTime);

            if (ammoReserve < roundsNeeded) {
                roundsNeeded = ammoReserve;
            }
            roundsLeft = roundsLeft + roundsNeeded;
            ammoReserve = ammoReserve - roundsNeeded;
            Singleton<SlideSelector>.GetInstance().UpdateAmmo(currRoundsLeft, maxRoundsLeft);


        }
        _isReloading = false;
        CrosshairController.Instance.EndReload();

        weaponObject.Reloaded();
    }

    void PlayMagIn() {
        if (weaponAudioSource && weaponAudioClips.magInClip) {
            SoundManager.PlayOneShot(weaponAudioSource, weaponAudioClips.magInClip);
        }
    }

    void PlayMagOut() {
        if (weaponAudioSource && weaponAudioClips.magOutClip) {
            SoundManager.PlayOneShot(weaponAudioSource, weaponAudioClips.magOutClip);
        }
    }

    void PlayBoltBack() {
        if (weaponAudioSource && weaponAudioClips.boltBackClip) {
            SoundManager.PlayOneShot(weaponAudioSource, weaponAudioClips.boltBackClip);
        }
    }

    void PlayBoltRelease() {
        if (weaponAudioSource && weaponAudioClips.boltReleaseClip) {
            SoundManager.PlayOneShot(weaponAudioSource, weaponAudioClips.boltReleaseClip);
        }
    }
    #region Spray
    /// <summary>
    /// Random spread offset. The sphere sample is cut to a Vector2, dropping z, and scaled by 1.5 ×
    /// the current crosshair spread and then by fireSpread. Example: spread 4 gives a radius of up
    /// to 6 before fireSpread.
    /// </summary>
    private Vector3 SprayDirection() {
        float sprayAmount = CrosshairController.Instance.currentSpread;
        Vector2 fire = Random.insideUnitSphere * (sprayAmount * 1.5f);

        return new Vector3(fire.x, fire.y) * CrosshairController.Instance.fireSpread;
    }

    /// <summary>
    /// Advances through the seeded pattern. It restarts at 0 after a pause longer than two fire
    /// intervals or at the end of the list. Example: with fireRate 0.1, a gap over 0.2 s resets it.
    /// sprayPatterns is filled only by GenerateSprayPattern, which InitializeWeapon calls for guns
    /// not owned locally.
    /// </summary>
    private Vector3 GetSprayDirection() {
        sprayPatternIndex++;

        if (Time.time > lastFireTime + 2 * gunData.fireRate || sprayPatternIndex >= sprayPatterns.Count) {
            sprayPatternIndex = 0;
        }

        lastFireTime = Time.time;
        return sprayPatterns[sprayPatternIndex].forward;
    }
    #endregion

    #region ShootEffect
    public class GunDebug {
        public bool showRay = false;

    }
    /// <summary>
    /// StartCoroutine is refused on an inactive object, hence the hierarchy check. A missing
    /// topMuzzle stops the flash and the casing.
    /// </summary>
    protected void showMuzzleFlash() {
        if (gameObject.activeInHierarchy) {
            if (muzzle.topMuzzle == null) {
                Debug.Log("No Muzzle");
                return;
            }

            StartCoroutine("MuzzleFlash");

            if (muzzle.usesCasing) {
                StartCoroutine("CasingEject");
            }
        }
        else {
            Debug.Log("Object is disabled");
        }

    }

    /// <summary>
    /// Picks random sprites for all three muzzle faces, with the top face drawing from the side
    /// set. The muzzle is shown until the 0.004 s wait ends, which in practice lasts at least one
    /// frame. heatParticles is touched only when gunSmoke is set, so the two must be assigned
    /// together.
    /// </summary>
    IEnumerator MuzzleFlash() {

        muzzle.forwardMuzzle.sprite = muzzle.randomMuzzleSprite[Random.Range(0, muzzle.randomMuzzleSprite.Length)];
        muzzle.sideMuzzle.sprite = muzzle.randomMuzzleSideSprite[Random.Range(0, muzzle.randomMuzzleSideSprite.Length)];
        muzzle.topMuzzle.sprite = muzzle.randomMuzzleSideSprite[Random.Range(0, muzzle.randomMuzzleSideSprite.Length)];


        if (muzzle.gunSmoke) {
            muzzle.gunSmoke.Play();
            muzzle.heatParticles.Play();
        }

        muzzle.MuzzleGo.SetActive(true);

        yield return (new WaitForSeconds(0.004f));


        if (muzzle.gunSmoke) {
            muzzle.gunSmoke.Stop();
            muzzle.heatParticles.Stop();
        }
        muzzle.MuzzleGo.SetActive(false);
    }

    IEnumerator CasingEject() {
        yield return (new WaitForSeconds(muzzle.boltOrPumpDelay));

        PoolManager.Spawn(muzzle.casingPrefab, muzzle.casingSpawnPoint.transform.position, muzzle.casingSpawnPoint.transform.rotation);
    }
    #endregion

    /// <summary>
    /// A running reload is cancelled first. Otherwise its pending refill would add rounds on top of
    /// the full magazine. The HUD updates only for the selected gun.
    /// </summary>
    public void ResetWeapon() {
        if (_isReloading) {
            cancelReload();
        }
        roundsLeft = (int)gunData.capacity;
        ammoReserve = (int)gunData.ammoReserve;

        if (selected && Singleton<SlideSelector>.GetInstance() != null) {
            Singleton<SlideSelector>.GetInstance().UpdateAmmo(currRoundsLeft, maxRoundsLeft);
        }
    }

    /// <summary>
    /// Only the selected, locally owned gun drives the HUD: middle dot, ammo, spread limits and an
    /// equip sound at 0.65 volume.
    /// </summary>
    public void Select(bool _select) {
        selected = _select;
        if (selected && isMine) {
            CrosshairController.Instance.ShowMiddleDot(weaponObject.hasScope);
            if (Singleton<SlideSelector>.GetInstance() != null) {
                Singleton<SlideSelector>.GetInstance().UpdateAmmo(currRoundsLeft, maxRoundsLeft);
            }
            CrosshairController.Instance.SetSpread((float)gunData.minSpread, (float)gunData.maxSpread);

            SoundManager.PlayOneShot(weaponAudioSource, Singleton<In_Game_WeaponManager>.GetInstance().GetWeaponReloadType(weaponObject.fireType).equipAudioClip, 0.65f);
        }
    }
    public void Deselect() {
        selected = false;
    }

    /// <summary>
    /// Must run before the gun can fire or reload, because it sets initialize last. The stats are
    /// copied from GunData into the encrypted holder. Outside test mode, inaccuracy widens the
    /// per-shot spread (accuracy 0.8 adds 10 × 0.2 = 2), and the reload time comes from the weapon
    /// type. An owned gun gets a full magazine and reserve. Other players' guns build the spray
    /// pattern from the seed instead.
    /// </summary>
    public void InitializeWeapon(PlayerInventory _inventory, WeaponObject _itemProxy, Transform _myTransform, GunData weaponData, bool _isMine) {
        inventory = _inventory;
        weaponObject = _itemProxy;

        myTransform = _myTransform;
        isMine = _isMine;

        gunData = new EncrpytedGunData() {
            accuracy = weaponData.accuracy,
            ammoReserve = weaponData.ammoReserve,
            capacity = weaponData.capacity,
            fireRate = weaponData.fireRate,
            kickAmount = weaponData.kickAmount,
            maxSpread = weaponData.maxSpread,
            minSpread = weaponData.minSpread,
            pelletCount = weaponData.pelletCount,
            range = weaponData.range,
            reloadTime = weaponData.reloadTime,
            seed = weaponData.seed,
            spreadPerShot = weaponData.spreadPerShot,
            weaponDamage = weaponData.weaponDamage
        };



        if (!Singleton<RougeGameManager>.GetInstance().isTesting) {

            gunData.spreadPerShot += 10 * (1 - gunData.accuracy);
            gunData.reloadTime = Singleton<In_Game_WeaponManager>.GetInstance().GetWeaponReloadType(weaponObject.fireType).reloadLength;
        }

        if (isMine) {
            roundsLeft = (int)gunData.capacity;
            ammoReserve = (int)gunData.ammoReserve;
        }
        else {
            GenerateSprayPattern((int)gunData.seed);
        }

        // Shotguns deal Shredder damage, and every other fire type deals Normal.
        damageType = weaponObject.fireType == WeaponObject.FireType.Shotgun ? DamageReceiver.DamageType.Shredder : DamageReceiver.DamageType.Normal;
        initialize = true;
    }

    /// <summary>
    /// Builds one pattern entry per magazine round from a generator seeded with the weapon's seed.
    /// GetSprayDirection wraps once it passes capacity - 1.
    /// </summary>
    public void GenerateSprayPattern(int seed) {

        int normalizedSize = 10000;
        sprayPatterns = new List<SprayPattern>();
        ConsistantRandom _rand = new ConsistantRandom(seed);


        int _patternBackwardBias = isMine ? 50 : 2;
        int _patternSidewardBias = isMine ? 10 : 1;
        float patternScale = isMine ? 2 : 1.5f;

        // Each component is an integer in ±10000 divided by 10000. Example: 2500 becomes 0.25.
        for (int x = 0; x < gunData.capacity; x++) {

            // Forward and backward random
            float y = (float)_rand.Next(-normalizedSize, normalizedSize) / (float)normalizedSize;

            // left right
            float x2 = (float)_rand.Next(-normalizedSize, normalizedSize) / (float)normalizedSize;

            SprayPattern _newPattern = new SprayPattern();

            _newPattern.forward = new Vector3(x2, y) * x * 0f;

            sprayPatterns.Add(_newPattern);
        }

    }
}

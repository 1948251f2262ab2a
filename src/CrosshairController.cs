using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The crosshair: its spread (grows with each shot up to the weapon's maximum, and settles back to the minimum once
/// the shot's recovery time has passed), the hit marker, the middle dot of scoped weapons and the reload ring.
/// </summary>
public class CrosshairController : MonoBehaviour
{
    public static CrosshairController Instance;

    [Tooltip("Scales the spread into the shots' spray.")]
    public float fireSpread = 1f;
    [Tooltip("Spread recovered per second.")]
    public float recoverySpeed = 20f;

    [Space(5)]
    public RectTransform crosshair;
    public GameObject hitMarker;
    public float hitMarkerTime = 0.2f;
    public GameObject middleDot;
    public Image reloadImage;

    public float currentSpread { get; private set; }

    public float minSpread { get; private set; }

    public float maxSpread { get; private set; }

    public bool isReloading { get; private set; }

    float recoverTime;
    float hideHitMarkerTime;
    float reloadStartTime;
    float reloadDuration;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetSpread(float min, float max)
    {
        minSpread = min;
        maxSpread = max;
        currentSpread = min;
    }

    /// <summary>
    /// A shot widens the crosshair; it starts settling back after recoveryTime.
    /// </summary>
    public void Spread(float amount, float recoveryTime)
    {
        currentSpread = Mathf.Clamp(currentSpread + amount, minSpread, maxSpread);
        recoverTime = Time.time + recoveryTime;
    }

    public void ShowHitMarker()
    {
        hitMarker.SetActive(true);
        hideHitMarkerTime = Time.time + hitMarkerTime;
    }

    public void ShowMiddleDot(bool hasScope)
    {
        middleDot.SetActive(hasScope);
    }

    public void StartReload(float duration)
    {
        isReloading = true;
        reloadStartTime = Time.time;
        reloadDuration = duration;
        reloadImage.gameObject.SetActive(true);
        reloadImage.fillAmount = 0f;
    }

    public void EndReload()
    {
        isReloading = false;
        reloadImage.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Time.time >= recoverTime)
        {
            currentSpread = Mathf.MoveTowards(currentSpread, minSpread, recoverySpeed * Time.deltaTime);
        }

        if (hitMarker.activeSelf && Time.time >= hideHitMarkerTime)
        {
            hitMarker.SetActive(false);
        }

        if (isReloading)
        {
            reloadImage.fillAmount = reloadDuration > 0f ? (Time.time - reloadStartTime) / reloadDuration : 1f;
        }

        float size = 2f * currentSpread;
        crosshair.sizeDelta = new Vector2(size, size);
    }
}

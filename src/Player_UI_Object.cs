/*
 * Draws a world-space label over another player, coloured by team. The label switches from a name
 * to an icon once the camera is far enough away, grows with distance and turns to face the camera
 * each frame.
 */
using UnityEngine;

public class Player_UI_Object : MonoBehaviour
{
    public Color teamMate, enemy;

    [Space(5)]
    public TextMesh playerName;
    public SpriteRenderer playerIcon;

    [Space(5)]
    private float minSize = 1, maxSize = 3.5f;
    private float distance;

    private GameObject playerNameGameObject;
    private GameObject playerIconGameObject;


    public float m_HideDistance = 15f;
    /// <summary>
    /// Set by SetName. Update does nothing before then, since the cached objects are still null.
    /// </summary>
    private bool init;
    /// <summary>
    /// Set Player UI Object String
    /// </summary>
    public void SetName(string _playerName, Transform _ownerTransform, bool sameTeam)
    {
        playerName.text = "[" + _playerName + "]";
        playerNameGameObject = playerName.gameObject;
        playerIconGameObject = playerIcon.gameObject;
        playerName.color = sameTeam ? teamMate : enemy;
        playerIcon.color = sameTeam ? teamMate : enemy;
        init = true;
    }
    // Make To Face Camera And Set UI Scale
    public void Update()
    {
        if (!init) return;

        Vector3 currentPOS = transform.position;
        // Height is zeroed on both points so only ground distance counts.
        currentPOS.y = 0;

        Vector3 cameraPOS = Camera.main.transform.position;
        cameraPOS.y = 0;

        // Set UI Size Based On Distance From Camera
        distance = Vector3.Distance(currentPOS, cameraPOS);
        playerNameGameObject.SetActive(distance < m_HideDistance);
        playerIconGameObject.SetActive(distance >= m_HideDistance);
        // Mathf.Lerp clamps t, so size stays between 1 and 3.5. At distance 0, t is 1.5/16.5,
        // about 0.09, giving a size of about 1.23; at 15 the size reaches 3.5.
        float size = Inverselerp(distance, -1.5f, m_HideDistance);

        // Scale With The Distance
        size = Mathf.Lerp(minSize, maxSize, size);
        transform.localScale = Vector3.one * size;

        transform.rotation = Quaternion.LookRotation(-Camera.main.transform.forward);
    }

    /// <summary>
    /// Unclamped: values outside v0..v1 give a result below 0 or above 1.
    /// </summary>
    private float Inverselerp(float cur, float v0, float v1)
    {
        return (cur - v0) / (v1 - v0);
    }
}

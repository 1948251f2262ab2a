using UnityEngine;

/// <summary>
/// The main menu's 3D scene: the menu camera, which each page moves to its own view (instantly or
/// easing there), and the selected character standing in it.
/// </summary>
public class CharacterMenuViewer : Singleton<CharacterMenuViewer>
{
    public Transform menuCamera;
    public GameObject sceneRoot;
    public Transform characterHolder;

    [Header("Camera Positions")]
    public Transform defaultCameraPosition;
    public Transform characterCameraPosition;
    public float cameraSpeed = 5f;

    private Transform cameraTarget;
    private Transform character;
    private string characterID;

    /// <summary>
    /// Moves the camera to target's pose, at once when instant.
    /// </summary>
    public void SetCameraPosition(Transform target, bool instant)
    {
        cameraTarget = target;
        if (instant)
        {
            menuCamera.position = target.position;
            menuCamera.rotation = target.rotation;
        }
    }

    public void SetCameraPosition(Transform target)
    {
        SetCameraPosition(target, false);
    }

    /// <summary>
    /// Moves the camera to the character view (focusCharacter) or the default menu view.
    /// </summary>
    public void SetCameraPosition(bool focusCharacter, bool instant)
    {
        SetCameraPosition(focusCharacter ? characterCameraPosition : defaultCameraPosition, instant);
    }

    public void EnableScene(bool enable)
    {
        sceneRoot.SetActive(enable);
    }

    /// <summary>
    /// The selected character's model in the scene: kept while the selection is the same,
    /// replaced when it changed.
    /// </summary>
    public Transform CreateCharacter()
    {
        string selectedID = Singleton<CharacterManager>.GetInstance().selectedCharacter.characterID;
        if (character != null && characterID == selectedID)
        {
            return character;
        }

        if (character != null)
        {
            Destroy(character.gameObject);
            character = null;
        }
        characterID = selectedID;
        Singleton<CharacterViewManager>.GetInstance().GetCharacter(selectedID, LoadCharacter);
        return character;
    }

    private void LoadCharacter(GameObject prefab)
    {
        character = Instantiate(prefab).transform;
        character.SetParent(characterHolder, false);
        character.localPosition = Vector3.zero;
        character.localRotation = Quaternion.identity;
        character.GetComponent<CharacterModel>().EnableMeshRenderers(false);
    }

    private void Update()
    {
        if (cameraTarget == null)
        {
            return;
        }
        float t = Time.deltaTime * cameraSpeed;
        menuCamera.position = Vector3.Lerp(menuCamera.position, cameraTarget.position, t);
        menuCamera.rotation = Quaternion.Slerp(menuCamera.rotation, cameraTarget.rotation, t);
    }
}

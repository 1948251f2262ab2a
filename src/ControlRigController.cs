/*
 * Manages the on-screen touch controls: it hides or shows them, moves them to stored anchored
 * positions, and snapshots their layout into PlayerPrefs. At Start it indexes the marker children
 * of parentTransform whose names end in addedString. It then subscribes setControlPosition to
 * GameButtonCustomizer's onSavePosition, so a layout saved in the customizer is applied at once.
 * setControlPosition moves both the marker and the live control for each entry.
 * SaveCurrentPosition and SetRigPosition write and read the same PlayerPrefs key, so a layout
 * captured from the inspector can be restored later.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlRigController : Singleton<ControlRigController>
{
    /// <summary>
    /// Keys for each control in saved layouts and in getUIElement. JsonUtility stores these as
    /// integers, so renumbering them would send already saved positions to different controls.
    /// </summary>
    public enum RigElement
    {
        JoyStick = 0,
        TouchZone = 1,
        FireZone = 2,
        AimButton = 3,
        shoulderButton = 4,
        RollButton = 5,
        JumpButton = 6,
        GrenadeButton = 7,
        SlideComponent = 8,
        dodgeButtonGo = 9
    }

    /// <summary>
    /// One saved position. X and Y are written to, and read from, the RectTransform
    /// anchoredPosition of the control named by rigElement.
    /// </summary>
    [Serializable]
    public class RigElementData
    {
        public RigElement rigElement;
        public float X;
        public float Y;
    }

    /// <summary>
    /// When set, SingletonAwake hides the same ten controls that EnableAllElements covers. The left
    /// and right hand objects are left as they are.
    /// </summary>
    public bool disableOnStart;

    [HeaderAttribute("UI Elements")]
    [Space(10)]
    public Transform parentTransform;
    public GameObject joystickGO;
    public GameObject rightTouchGO;
    public GameObject fireGO;
    public GameObject aimButtonGO;
    public GameObject shouldButtonGO;
    public GameObject dodgeGO;
    public GameObject jumpButtobGO;
    public GameObject grenadeButtonGO;
    public GameObject dodgeButtonGo;

    [Space(5)]
    public GameObject leftHandGO;
    public GameObject rightHandGO;

    [HeaderAttribute("Components")]
    [Space(5)]
    public GameObject slideComponentGO;

    [Space(10)]
    [HeaderAttribute("UI RigElement Position")]
    public List<RigElementData> rigElementDataList;
    /// <summary>
    /// Maps an element to its marker RectTransform under parentTransform. FindElement fills it with
    /// at most the seven button-type elements it searches for, so JoyStick, TouchZone and
    /// SlideComponent never appear as keys.
    /// </summary>
    private Dictionary<RigElement, RectTransform> allRigTransform;

    /// <summary>
    /// Suffix that marks a child of parentTransform as a control's marker. For example, with fireGO
    /// named "Fire", a child named "Fire_INITIAL_POS" becomes the FireZone entry.
    /// </summary>
    string addedString = "_INITIAL_POS";

    protected override void SingletonAwake()
    {
        if (disableOnStart)
        {
            joystickGO.SetActive(false);
            rightTouchGO.SetActive(false);
            aimButtonGO.SetActive(false);
            shouldButtonGO.SetActive(false);
            fireGO.SetActive(false);

            dodgeGO.SetActive(false);
            jumpButtobGO.SetActive(false);
            grenadeButtonGO.SetActive(false);

            dodgeButtonGo.SetActive(false);

            slideComponentGO.SetActive(false);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        // Builds the marker lookup before subscribing, so a layout delivered by the customizer
        // finds it ready.
        FindElement();

        GameButtonCustomizer buttonCustomizer = Singleton<GameButtonCustomizer>.GetInstance();

        // When GetInstance returns null, no handler is attached, and positions change only through
        // direct calls.
        if (buttonCustomizer != null)
        {
            buttonCustomizer.onSavePosition += setControlPosition;
        }
    }

    public void FindAllElement()
    {
    }

    private void FindElement()
    {
        // Recreated on every call, so a rebuild drops stale entries. Only direct children are
        // scanned, and the else-if chain assigns each child to at most one element. If two
        // children match the same element, Dictionary.Add throws ArgumentException.
        allRigTransform = new Dictionary<RigElement, RectTransform>();

        for (int i = 0; i < parentTransform.childCount; i++)
        {
            if (parentTransform.GetChild(i).name == fireGO.name + addedString)
            {
                allRigTransform.Add(RigElement.FireZone, parentTransform.GetChild(i).GetComponent<RectTransform>());
            }
            else if (parentTransform.GetChild(i).name == aimButtonGO.name + addedString)
            {
                allRigTransform.Add(RigElement.AimButton, parentTransform.GetChild(i).GetComponent<RectTransform>());
            }
            else if (parentTransform.GetChild(i).name == shouldButtonGO.name + addedString)
            {
                allRigTransform.Add(RigElement.shoulderButton, parentTransform.GetChild(i).GetComponent<RectTransform>());
            }
            else if (parentTransform.GetChild(i).name == jumpButtobGO.name + addedString)
            {
                allRigTransform.Add(RigElement.JumpButton, parentTransform.GetChild(i).GetComponent<RectTransform>());
            }
            else if (parentTransform.GetChild(i).name == dodgeGO.name + addedString)
            {
                allRigTransform.Add(RigElement.RollButton, parentTransform.GetChild(i).GetComponent<RectTransform>());
            }
            else if (parentTransform.GetChild(i).name == dodgeButtonGo.name + addedString)
            {
                allRigTransform.Add(RigElement.dodgeButtonGo, parentTransform.GetChild(i).GetComponent<RectTransform>());
            }
            else if (parentTransform.GetChild(i).name == grenadeButtonGO.name + addedString)
            {
                allRigTransform.Add(RigElement.GrenadeButton, parentTransform.GetChild(i).GetComponent<RectTransform>());
            }
        }
    }

    public void EnableButton(bool enable, params RigElement[] rigElements)
    {
        for (int i = 0; i < rigElements.Length; i++)
        {
            // getUIElement returns null for any integer outside the ten declared values, so every
            // entry passed here must be a declared RigElement.
            getUIElement(rigElements[i]).SetActive(enable);
        }
    }

    /// <summary>
    /// Toggles the same ten controls as the disableOnStart block in SingletonAwake, and leaves the
    /// hand objects and the markers alone.
    /// </summary>
    public void EnableAllElements(bool enable)
    {
        joystickGO.SetActive(enable);
        rightTouchGO.SetActive(enable);
        aimButtonGO.SetActive(enable);
        shouldButtonGO.SetActive(enable);
        fireGO.SetActive(enable);

        dodgeGO.SetActive(enable);
        jumpButtobGO.SetActive(enable);
        grenadeButtonGO.SetActive(enable);

        dodgeButtonGo.SetActive(enable);

        slideComponentGO.SetActive(enable);
    }

    /// <summary>
    /// RollButton maps to dodgeGO, while dodgeButtonGo maps to the field of that name; these are
    /// two separate objects. Values outside the enum yield null.
    /// </summary>
    public GameObject getUIElement(RigElement element)
    {
        switch (element)
        {
            case RigElement.JoyStick:
                return joystickGO;
            case RigElement.TouchZone:
                return rightTouchGO;
            case RigElement.FireZone:
                return fireGO;
            case RigElement.AimButton:
                return aimButtonGO;
            case RigElement.shoulderButton:
                return shouldButtonGO;
            case RigElement.RollButton:
                return dodgeGO;
            case RigElement.JumpButton:
                return jumpButtobGO;
            case RigElement.GrenadeButton:
                return grenadeButtonGO;
            case RigElement.SlideComponent:
                return slideComponentGO;
            case RigElement.dodgeButtonGo:
                return dodgeButtonGo;
        }

        return null;
    }

    public void setControlPosition(List<RigElementData> positionSet, int handType = 0)
    {
        // Builds the marker lookup when this runs before Start.
        if (allRigTransform == null || allRigTransform.Count < 0)
        {
            FindElement();
        }

        // Only leftHandGO is tested, so rightHandGO must be assigned whenever leftHandGO is. A
        // handType of 1 shows the left-hand object, 0 shows the right-hand object, and any other
        // value hides both.
        if (leftHandGO)
        {
            leftHandGO.SetActive(handType == 1);
            rightHandGO.SetActive(handType == 0);
        }

        // Each entry moves two things to the same anchoredPosition: the marker, when the element
        // has one, and the live control. For {FireZone, 120, -40}, both the FireZone marker and
        // fireGO land at (120, -40). For a JoyStick entry only joystickGO moves. When an element
        // appears twice, the later entry wins.
        for (int j = 0; j < positionSet.Count; j++)
        {
            if (allRigTransform.ContainsKey(positionSet[j].rigElement))
            {
                allRigTransform[positionSet[j].rigElement].anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
            }

            switch (positionSet[j].rigElement)
            {
                case RigElement.JoyStick:
                    joystickGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;
                case RigElement.TouchZone:
                    rightTouchGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;
                case RigElement.FireZone:
                    fireGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;
                case RigElement.AimButton:
                    aimButtonGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);

                    break;
                case RigElement.shoulderButton:
                    shouldButtonGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;
                case RigElement.RollButton:
                    dodgeGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;
                case RigElement.JumpButton:
                    jumpButtobGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;
                case RigElement.GrenadeButton:
                    grenadeButtonGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;
                case RigElement.SlideComponent:
                    slideComponentGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
                    break;

					case RigElement.dodgeButtonGo:
						dodgeButtonGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionSet[j].X, positionSet[j].Y);
						break;

            }
        }
    }

    /// <summary>
    /// Exposed as an Odin inspector button. It rebuilds rigElementDataList from the controls'
    /// current anchoredPositions as nine entries in a fixed order. RollButton is not among them, so
    /// restoring this list leaves dodgeGO where it is.
    /// </summary>
    [Button("Save Rig Position")]
    
    public void SaveCurrentPosition()
    {
        rigElementDataList = new List<RigElementData>();

        var joyStickPosition = new RigElementData();
        joyStickPosition.rigElement = RigElement.JoyStick;
        joyStickPosition.X = joystickGO.GetComponent<RectTransform>().anchoredPosition.x;
        joyStickPosition.Y = joystickGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(joyStickPosition);

        var touchPosition = new RigElementData();
        touchPosition.rigElement = RigElement.TouchZone;
        touchPosition.X = rightTouchGO.GetComponent<RectTransform>().anchoredPosition.x;
        touchPosition.Y = rightTouchGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(touchPosition);

        var firePosition = new RigElementData();
        firePosition.rigElement = RigElement.FireZone;
        firePosition.X = fireGO.GetComponent<RectTransform>().anchoredPosition.x;
        firePosition.Y = fireGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(firePosition);

        var aimPosition = new RigElementData();
        aimPosition.rigElement = RigElement.AimButton;
        aimPosition.X = aimButtonGO.GetComponent<RectTransform>().anchoredPosition.x;
        aimPosition.Y = aimButtonGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(aimPosition);

        var shoulderPosition = new RigElementData();
        shoulderPosition.rigElement = RigElement.shoulderButton;
        shoulderPosition.X = shouldButtonGO.GetComponent<RectTransform>().anchoredPosition.x;
        shoulderPosition.Y = shouldButtonGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(shoulderPosition);

        var jumPosition = new RigElementData();
        jumPosition.rigElement = RigElement.JumpButton;
        jumPosition.X = jumpButtobGO.GetComponent<RectTransform>().anchoredPosition.x;
        jumPosition.Y = jumpButtobGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(jumPosition);

        var grenadePosition = new RigElementData();
        grenadePosition.rigElement = RigElement.GrenadeButton;
        grenadePosition.X = grenadeButtonGO.GetComponent<RectTransform>().anchoredPosition.x;
        grenadePosition.Y = grenadeButtonGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(grenadePosition);

        var dodgeButtonGoPosition = new RigElementData();
        dodgeButtonGoPosition.rigElement = RigElement.dodgeButtonGo;
        dodgeButtonGoPosition.X = dodgeButtonGo.GetComponent<RectTransform>().anchoredPosition.x;
        dodgeButtonGoPosition.Y = dodgeButtonGo.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(dodgeButtonGoPosition);

        var slidePosition = new RigElementData();
        slidePosition.rigElement = RigElement.SlideComponent;
        slidePosition.X = slideComponentGO.GetComponent<RectTransform>().anchoredPosition.x;
        slidePosition.Y = slideComponentGO.GetComponent<RectTransform>().anchoredPosition.y;
        rigElementDataList.Add(slidePosition);

        // JsonUtility cannot serialize a bare list at the top level, so the list is wrapped in
        // RigElementSaveData. The hand type is not written here; SetRigPosition reads it from a
        // separate key.
        PlayerPrefs.SetString("RigElementData", JsonUtility.ToJson(new RigElementSaveData { rigElementData = rigElementDataList }));
    }

    public void SetRigPosition()
    {
        // Does nothing when no layout has been saved. Otherwise the loaded list replaces
        // rigElementDataList.
        if (PlayerPrefs.HasKey("RigElementData"))
        {
            rigElementDataList = JsonUtility.FromJson<RigElementSaveData>(PlayerPrefs.GetString("RigElementData")).rigElementData;
            // GetInt returns 0 for a missing key, which setControlPosition treats as showing the
            // right-hand object.
            int rigHand = PlayerPrefs.GetInt("RigElementHandType");
            setControlPosition(rigElementDataList, rigHand);
        }
    }
}

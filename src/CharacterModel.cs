/*
 * The component links a character's rig to gameplay. On Awake it gathers each child Rigidbody that
 * carries a HitBox into a list and a bone-keyed dictionary, then parks them as kinematic triggers.
 * Later, ActivateRagdollParts turns them into live physics bodies. The two
 * InitializeCharacterModel overloads set up the player trigger, name UI and skinned mesh quality
 * for a local or a remote player. Odin inspector buttons build or copy holster, hand, camera and
 * trigger transforms from another model. The file also holds a coroutine that eases joint anchors
 * and limits back to their stored defaults, a BinaryFormatter round-trip limited by a type binder,
 * and a Vector3 field holder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public partial class CharacterModel : MonoBehaviour
{
	public enum HolsterType { Back, Leg };

	/// <summary>
	/// Passing false makes the "Transforms" foldout start collapsed; the members below join the
	/// same group by name.
	/// </summary>
	[FoldoutGroup("Transforms", false)]
	public Transform backHolster;
	[FoldoutGroup("Transforms")]
	public Transform legHolster;
	[FoldoutGroup("Transforms")]
	public Transform rightHand;
	[FoldoutGroup("Transforms")]
	public Transform leftHand;

	[FoldoutGroup("Transforms")]
	public Transform Spine;
	[FoldoutGroup("Transforms")]
	public Transform defaultCameraPosition;

	[FoldoutGroup("Colliders")]
	public float scaledHeight = 0f;
	[FoldoutGroup("Colliders")]
	public GameObject playerTrigger;

	[FoldoutGroup("Copy", false)]
	public CharacterModel copyModel;
	/// <summary>
	/// CopyRigidBody reads the CharacterJoint children of copyTransform, and FindRightHand and
	/// FindleftHand search for these two names.
	/// </summary>
	public Transform copyTransform;
	public string rightHandName;
	public string leftHandName;

	[FoldoutGroup("Adapters")]
	public ClimbAbilityAdapter climbAdapter;

	/// <summary>
	/// Only the local InitializeCharacterModel overload assigns this; the remote overload leaves it
	/// as it was.
	/// </summary>
	public PlayerController playerController { get; private set; }
	[FoldoutGroup("UI")]
	[Space(5)]
	public Player_UI_Object uiObject;

	/// <summary>
	/// Building the ragdoll here means hitboxDictionary exists before InitializeHitBox,
	/// ApplyForceToRagdoll or ApplyVelocity can run.
	/// </summary>
	void Awake()
	{
		isInititalize = false;
		uiObject.gameObject.SetActive(false);
		InitRigidComponent();
	}

	void Start()
	{
		// allMeshRenderer is a public field that may be filled in the inspector; renderers are
		// gathered only when it is empty, and gathering also disables them.
		if(allMeshRenderer.Length < 1)
		{
			GetMeshRenderers();
		}
	}

	void EnableSkinMesh(bool enable)
	{
		for(int i = 0; i < allMeshRenderer.Length; i++)
		{
			allMeshRenderer[i].enabled = enable;
		}
	}

	void GetMeshRenderers()
	{
		// Renderers start disabled, so the model stays invisible until EnableMeshRenderers turns
		// them on.
		allMeshRenderer = GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int i = 0; i < allMeshRenderer.Length; i++)
		{
			allMeshRenderer[i].updateWhenOffscreen = false;
			allMeshRenderer[i].enabled = false;
		}

		// Element 0 is read, so at least one SkinnedMeshRenderer child is required; the optimizer
		// goes on that first renderer's object.
		skinMeshRendererOptimizer = allMeshRenderer[0].gameObject.AddComponent<SkinMeshRendererOptimizer>();


	}

	public void EnableMeshRenderers(bool isRemote = false)
	{
		// The null check also covers a call that arrives before Start has filled the array.
		if(allMeshRenderer == null || allMeshRenderer.Length < 1)
		{
			GetMeshRenderers();
		}

		for(int i = 0; i < allMeshRenderer.Length; i++)
		{
			allMeshRenderer[i].enabled = true;
			// SkinQuality.Bone2 limits remote models to two bone weights per vertex, while the
			// local model gets four.
			allMeshRenderer[i].quality = isRemote ? SkinQuality.Bone2 : SkinQuality.Bone4;
		}

		isInititalize = true;
	}

	void InitRigidComponent()
	{
		hitboxDictionary = new Dictionary<HumanBodyBones, RigidComponent>();
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();

		foreach  (Rigidbody body in bodies)
		{
			HitBox hitBox = body.GetComponent<HitBox>();
			// Bodies on the root object and bodies without a HitBox are skipped, so only hitbox
			// bodies form the ragdoll.
			if(body.transform == transform || hitBox == null)
				continue;

			RigidComponent rigidComponent = new RigidComponent(body);
			body.interpolation = RigidbodyInterpolation.None;
			// Dictionary.Add throws on a repeated key, so every HitBox in the hierarchy must carry
			// a distinct bodyMask.
			hitboxDictionary.Add(hitBox.bodyMask, rigidComponent);
			_rigids.Add(rigidComponent);
		}

		// The ragdoll starts inactive: triggers, kinematic, zero velocity.
		ActivateRagdollParts(false);
	}

	[FoldoutGroup("Copy", false)]
	[Button("CopyRigidBody")]
	void CopyRigidBody()
	{
		Dictionary<HumanBodyBones, Rigidbody> copyDictionary = new Dictionary<HumanBodyBones, Rigidbody>();
		Dictionary<HumanBodyBones, Rigidbody> ownerDictionary = new Dictionary<HumanBodyBones, Rigidbody>();

		CharacterJoint[] copyJoints = copyTransform.GetComponentsInChildren<CharacterJoint>();
		CharacterJoint[] ownerJoints = this.GetComponentsInChildren<CharacterJoint>();

		for(int i = 0; i < copyJoints.Length; i++)
		{
			HitBox hitBox = copyJoints[i].GetComponent<HitBox>();
			if(copyJoints[i].transform == copyTransform || hitBox == null)
				continue;
			
			copyDictionary.Add(hitBox.bodyMask, copyJoints[i].GetComponent<Rigidbody>());
		}

		for(int i = 0; i < ownerJoints.Length; i++)
		{
			HitBox hitBox = ownerJoints[i].GetComponent<HitBox>();
			if(ownerJoints[i].transform == this.transform || hitBox == null)
				continue;

			ownerDictionary.Add(hitBox.bodyMask, ownerJoints[i].GetComponent<Rigidbody>());
		}

		foreach(KeyValuePair<HumanBodyBones, Rigidbody> bone in copyDictionary)
		{
			if(ownerDictionary.ContainsKey(bone.Key))
			{
				Rigidbody changeBone = bone.Value;
				ownerDictionary[bone.Key] = changeBone;
			}
			Debug.Log("Copying: " + bone.Key);
		}
		Debug.Log("Done");
	}

	[Button("Correct Ragdoll")]
	void CorrectiRagdollRigidbody()
	{
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();

		int counter = 0;
		foreach  (Rigidbody body in bodies)
		{
			HitBox hitBox = body.GetComponent<HitBox>();
			if(body.transform == transform || hitBox == null)
				continue;
			
			if(body.collisionDetectionMode != CollisionDetectionMode.Continuous)
			{
				body.collisionDetectionMode = CollisionDetectionMode.Continuous;
				counter++;
			}
		}
		Debug.Log("Corrected: " + counter);
	}

	/// <summary>
	/// Linear scan of the params array; an empty list returns false.
	/// </summary>
	public bool isValidBone(HumanBodyBones currentBone, params HumanBodyBones[] allBones)
	{
		for(int i = 0; i < allBones.Length; i++)
		{
			if(currentBone == allBones[i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// Relies on Awake having filled hitboxDictionary; each body's HitBox receives the same team,
	/// receiver and local flag.
	/// </summary>
	public void InitializeHitBox(Unbounded.Team _pTeam, DamageReceiver _parent, bool _isLocal)
	{
		foreach(KeyValuePair<HumanBodyBones, RigidComponent> hitbox in hitboxDictionary)
		{
			hitbox.Value.RigidBody.GetComponent<HitBox>().InitializeHitBox(_pTeam, _parent, _isLocal);
		}
	}

	/// <summary>
	/// A new list is built on each call, back first and then leg; unassigned holsters appear as
	/// null entries.
	/// </summary>
	public List<Transform> getHolsterTransforms()
	{
		return new List<Transform>()
		{
			backHolster,
			legHolster
		};
	}

	/// <summary>
	/// Local overload: the name UI stays hidden and renderers get four-bone skinning.
	/// </summary>
	public void InitializeCharacterModel(PlayerController _playerController)
	{
		playerController = _playerController;
		uiObject.gameObject.SetActive(false);
		playerTrigger.GetComponent<PlayerTrigger>().Init(playerController.transform.GetComponent<DamageReceiver>());
		EnableMeshRenderers();
	}

	public void InitializeCharacterModel(string userName, PlayerController _playerController, Transform _ownerTransform, bool sameTeam)
	{
		// The name UI is shown only for teammates, and the trigger is retagged "RemoteTrigger".
		uiObject.gameObject.SetActive(sameTeam);
		uiObject.SetName(userName, _ownerTransform, sameTeam);
		playerTrigger.gameObject.tag = "RemoteTrigger";
		playerTrigger.GetComponent<PlayerTrigger>().Init(_playerController.transform.GetComponent<DamageReceiver>());
		EnableMeshRenderers(true);
	}

	private bool isInititalize = false;
	public List<RigidComponent> _rigids = new List<RigidComponent>();
	/// <summary>
	/// Keyed by HitBox.bodyMask; it holds the same RigidComponent instances as _rigids.
	/// </summary>
	public Dictionary<HumanBodyBones, RigidComponent> hitboxDictionary;
	public SkinnedMeshRenderer[] allMeshRenderer;
	public SkinMeshRendererOptimizer skinMeshRendererOptimizer;
	[System.Serializable]
	public partial class RigidComponent 
	{
		public readonly Rigidbody RigidBody;
		public readonly CharacterJoint Joint;
		/// <summary>
		/// Records the joint's connectedAnchor at build time as the default that
		/// FixTransformAndEnableJoint eases back to; a body without a joint stores Vector3.zero.
		/// </summary>
		public RigidComponent(Rigidbody rigid)
		{
			RigidBody = rigid;
			Joint = rigid.GetComponent<CharacterJoint>();
			if(Joint != null)
			{
				ConnectedAnchorDefault = Joint.connectedAnchor;
			}
			else
			{
				ConnectedAnchorDefault = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Works only for a joint with autoConfigureConnectedAnchor on. It measures the current anchor
	/// in the connected body's local space and turns auto-configure off so written anchors stick.
	/// Over 0.3 s it lerps the anchor toward the stored default and narrows the limits from ±177 to
	/// their originals.
	/// </summary>
	private static IEnumerator FixTransformAndEnableJoint(RigidComponent joint)
	{
		if(joint.Joint != null && joint.Joint.autoConfigureConnectedAnchor)
		{
			SoftJointLimit highBackup = new SoftJointLimit(); 
			SoftJointLimit lowBackup = new SoftJointLimit();
			SoftJointLimit swing1Backup = new SoftJointLimit();
			SoftJointLimit swing2Backup = new SoftJointLimit();
			// SoftJointLimit is a struct, so editing high, low, swing1 and swing2 leaves the
			// backups holding the original limits.
			SoftJointLimit high = highBackup = joint.Joint.highTwistLimit;
			SoftJointLimit low = lowBackup = joint.Joint.lowTwistLimit;
			SoftJointLimit swing1 = swing1Backup = joint.Joint.swing1Limit;
			SoftJointLimit swing2 = swing2Backup = joint.Joint.swing2Limit;

			float transitionTime = 0.3f;
			Vector3 connectedAnchorCurrent = joint.Joint.connectedBody.transform.InverseTransformVector(joint.Joint.transform.position - joint.Joint.connectedBody.transform.position);
			joint.Joint.autoConfigureConnectedAnchor = false;

			float t = 0;
			while (t < 1)
			{
				Vector3 currentAnchorPos = Vector3.Lerp(connectedAnchorCurrent, joint.ConnectedAnchorDefault, t);
				joint.Joint.connectedAnchor = currentAnchorPos;

				high.limit = Mathf.Lerp(177, highBackup.limit, t);
				low.limit = Mathf.Lerp(-177, lowBackup.limit, t);
				swing1.limit = Mathf.Lerp(177, swing1Backup.limit, t);
				swing2.limit = Mathf.Lerp(177, swing2Backup.limit, t);
				joint.Joint.highTwistLimit = high;
				joint.Joint.lowTwistLimit = low;
				joint.Joint.swing1Limit = swing1;
				joint.Joint.swing2Limit = swing2;

				yield return null;
				// t grows by frame time over 0.3 s. At 60 fps that is about 0.0167 / 0.3 ≈ 0.056
				// per frame, so roughly 18 frames. The last lerp uses t just below 1, hence the
				// snap to the default after the loop.
				t += Time.deltaTime / transitionTime;
			}

			joint.Joint.connectedAnchor = joint.ConnectedAnchorDefault;

			// One physics step runs with the final anchor before auto-configure and the original
			// limits are restored.
			yield return new WaitForFixedUpdate();
			joint.Joint.autoConfigureConnectedAnchor = true;
			joint.Joint.highTwistLimit = highBackup;
			joint.Joint.lowTwistLimit = lowBackup;
			joint.Joint.swing1Limit = swing1Backup;
			joint.Joint.swing2Limit = swing2Backup;
		}
	}

	/// <summary>
	/// Vector3.zero means no override; ApplyAdapters writes localScale only for a nonzero value.
	/// </summary>
	public Vector3 localScaleAdapter = Vector3.zero;
	public void ApplyAdapters()
	{
		if(localScaleAdapter != Vector3.zero)
		{
			transform.localScale = localScaleAdapter;
		}
	}

	[FoldoutGroup("Copy", false), Button(ButtonSizes.Small)]
	void CopyTransforms()
	{
		GenerateTransform();
		backHolster.localPosition = copyModel.backHolster.localPosition;
		backHolster.localRotation = copyModel.backHolster.localRotation;
		backHolster.localScale = copyModel.backHolster.localScale;
		legHolster.localPosition = copyModel.legHolster.localPosition;
		legHolster.localRotation = copyModel.legHolster.localRotation;
		legHolster.localScale = copyModel.legHolster.localScale;
		rightHand.localPosition = copyModel.rightHand.localPosition;
		rightHand.localRotation = copyModel.rightHand.localRotation;
		rightHand.localScale = copyModel.rightHand.localScale;
		defaultCameraPosition.localPosition = copyModel.defaultCameraPosition.localPosition;
		defaultCameraPosition.localRotation = copyModel.defaultCameraPosition.localRotation;
		defaultCameraPosition.localScale = copyModel.defaultCameraPosition.localScale;
		CapsuleCollider cap = playerTrigger.GetComponent<CapsuleCollider>();
		CapsuleCollider copyCap = copyModel.playerTrigger.GetComponent<CapsuleCollider>();
		cap.isTrigger = true;
		cap.center = copyCap.center;
		cap.radius = copyCap.radius;
		cap.height = copyCap.height;
		scaledCenter = copyModel.scaledCenter;
		scaledHeight = copyModel.scaledHeight;
	}

	[ButtonGroup("_DefaultGroup")]
	private void GenerateTransform()
	{

		if(GetComponent<CharacterController>() == null)
			gameObject.AddComponent<CharacterController>();

		if(GetComponent<PlayerAnimator>() == null)
			gameObject.AddComponent<PlayerAnimator>();

		if(backHolster == null)
		{
			backHolster = new GameObject().transform;
			backHolster.name = "Back Holster";
			backHolster.parent = GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine);
		}

		if(legHolster == null)
		{
			legHolster = new GameObject().transform;
			legHolster.name = "Leg Holster";
			legHolster.parent = GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightUpperLeg);
		}

		if(rightHand == null)
		{
			rightHand = new GameObject().transform;
			rightHand.name = "Weapon Position";
			rightHand.parent = GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightHand);
		}

		if(defaultCameraPosition == null)
		{
			defaultCameraPosition = new GameObject().transform;
			defaultCameraPosition.name = "Default Camera Position";
			defaultCameraPosition.parent = transform;
		}
		if(playerTrigger == null)
		{
			playerTrigger = new GameObject();
			playerTrigger.name = "Player Trigger Collider";
			playerTrigger.AddComponent<CapsuleCollider>();
			playerTrigger.transform.parent = transform;
		}

		if(Spine == null)
		{
			Spine = GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine);
		}
	}

	[ButtonGroup("_DefaultGroup")]
	private void FindRightHand()
	{
		rightHand = SearchHierarchyForBone(transform, rightHandName);
	}

	[ButtonGroup("_DefaultGroup")]
	private void FindleftHand()
	{
		leftHand = SearchHierarchyForBone(transform, leftHandName);
	}


	/// <summary>
	/// Depth-first search that tests the current node before its children and returns the first
	/// match in child order, or null when no name matches.
	/// </summary>
	public Transform SearchHierarchyForBone(Transform current, string name)
	{
		if(current.name == name) return current;
		for(int i = 0; i < current.childCount; i++)
		{
			Transform found = SearchHierarchyForBone(current.GetChild (i), name);
			if (found != null) 
			{
				return found;
			}
		}
		return null;
	}

	Vector3 getForward()
	{
		return this.transform.forward;
	}

	void CreateRagdoll()
	{
	}

	public bool hasRagdoll()
	{
		// True once InitRigidComponent found at least one hitbox body.
		return _rigids.Count > 0;
	}

	/// <summary>
	/// Every ragdoll part gets the same velocity, so the body keeps moving as one piece.
	/// </summary>
	public void ApplyVelocity(Vector3 predieVelocity)
	{
		foreach(RigidComponent rigid in _rigids)
		{
			rigid.RigidBody.velocity = predieVelocity;
		}
	}

	/// <summary>
	/// A bone with no hitbox is ignored, and the force is applied as a single impulse.
	/// </summary>
	public void ApplyForceToRagdoll(HumanBodyBones bone, Vector3 forceVector)
	{
		if(hitboxDictionary.ContainsKey(bone))
		{
			hitboxDictionary[bone].RigidBody.AddForce(forceVector, ForceMode.Impulse);
		}
	}

	public void ActivateRagdollParts(bool activate)
	{
		// Syncing first lets physics see the current animated pose before the bodies change mode.
		Physics.SyncTransforms();
		foreach(RigidComponent rigid in _rigids)
		{
			Collider mainCollider = rigid.RigidBody.GetComponent<Collider>();
			if(mainCollider == null)
			{
				// When the body has no collider of its own, it is expected on a child named after
				// the body plus "_ColliderRotator".
				string rotatorName = rigid.RigidBody.name + "_ColliderRotator";
				Transform rotator = rigid.RigidBody.transform.Find(rotatorName);
				mainCollider = rotator.GetComponent<Collider>();
			}

			mainCollider.isTrigger = !activate;
			if(activate)
			{
				rigid.RigidBody.isKinematic = false;
				rigid.RigidBody.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}
			else
			{
				// Velocities are cleared while the body is still dynamic. Unity kinematic bodies
				// do not support Continuous detection, hence ContinuousSpeculative here.
				rigid.RigidBody.angularVelocity = Vector3.zero;
				rigid.RigidBody.velocity = Vector3.zero;
				rigid.RigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
				rigid.RigidBody.isKinematic = true;
			}
		}
	}
}

public static class SerializerDeserializerExtensions
{
    /// <summary>
    /// BinaryFormatter writes the whole object graph, so every object reached must be marked
    /// serializable.
    /// </summary>
    public static byte[] Serializer(this object _object)
    {
        byte[] bytes;
        using (var _MemoryStream = new System.IO.MemoryStream())
        {
            System.Runtime.Serialization.IFormatter _BinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            _BinaryFormatter.Serialize(_MemoryStream, _object);
            bytes = _MemoryStream.ToArray();
        }
        return bytes;
    }

    public static T Deserializer<T>(this byte[] _byteArray)
    {
        T Obj;
        using (var _MemoryStream = new System.IO.MemoryStream(_byteArray))
        {
            System.Runtime.Serialization.IFormatter _BinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // The binder limits which types the stream may create, and any other type aborts with
            // an exception.
            _BinaryFormatter.Binder = new AllowedTypesBinder(typeof(T));
            Obj = (T)_BinaryFormatter.Deserialize(_MemoryStream);
        }
        return Obj;
    }

    private sealed class AllowedTypesBinder : System.Runtime.Serialization.SerializationBinder
    {
        private readonly System.Type rootType;

        public AllowedTypesBinder(System.Type rootType)
        {
            this.rootType = rootType;
        }

        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // The type is resolved from the stream's assembly and type names; an unresolvable or
            // disallowed type throws SerializationException.
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName);
            return type;
        }

        private bool IsAllowed(System.Type type)
        {
            // Rules in order: an array is judged by its element type; primitives, string, decimal
            // and DateTime pass; delegates fail; System.Collections.Generic generics from the
            // List<> assembly pass only if every argument does; otherwise only T or types from
            // this assembly pass. For example, List<int[]> passes and List<System.Action> fails.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(System.DateTime))
                return true;
            if (typeof(System.Delegate).IsAssignableFrom(type))
                return false;
            if (type.IsGenericType && type.Assembly == typeof(List<>).Assembly && type.Namespace == "System.Collections.Generic")
            {
                foreach (System.Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                        return false;
                }
                return true;
            }
            return type == rootType || type.Assembly == typeof(SerializerDeserializerExtensions).Assembly;
        }
    }
}

[System.Serializable]
public class Vector3Serializer
{
    /// <summary>
    /// Plain float fields in a serializable class of this assembly let a Vector3 pass the binder
    /// above.
    /// </summary>
    public float x;
    public float y;
    public float z;

    public Vector3Serializer()
    {
    }

    public Vector3Serializer(Vector3 v3)
    {
        Fill(v3);
    }

    public void Fill(Vector3 v3)
    {
        x = v3.x;
        y = v3.y;
        z = v3.z;
    }

    public Vector3 V3
    {
        // Each get builds a new Vector3, and each set copies the components through Fill.
        get
        {
            return new Vector3(x, y, z);
        }
        set
        {
            Fill(value);
        }
    }
}

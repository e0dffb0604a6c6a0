/*
 * Generic singleton base for manager components. The first read of Instance finds or creates the
 * GameObject holding T, parents it under a persistent "Managers" root, attaches T if it is absent
 * and calls Init. Awake keeps one component per type by destroying later copies. The static fields
 * exist once per closed generic type, so each subclass T has its own root lookup, GameObject and
 * instance.
 */
using UnityEngine;

public abstract class InstanceManager<T> : MonoBehaviour where T : InstanceManager<T> {
	#region Private Statics

	static GameObject _root = null;

	static GameObject _InstanceGameObject;
	static T _instance;

	#endregion Statics

	#region Attributes

	protected abstract string instanceName { get; }

	#endregion Attributes

	#region Properties
	/// <summary>
	/// Reuses a scene object named "Managers" or creates one; DontDestroyOnLoad keeps it, and every
	/// manager parented to it, across scene loads.
	/// </summary>
	static GameObject Root {
		get {
			if (_root == null) {
				_root = GameObject.Find("Managers");
				if (_root == null) {
					_root = new GameObject();
					_root.name = "Managers";
				}
				GameObject.DontDestroyOnLoad(_root);
			}
			return _root;
		}
	}

	public static GameObject InstanceGameObject {
		get {
			if (_InstanceGameObject == null) {
				T placed = FindObjectOfType<T>();
				if (placed != null) {
					_InstanceGameObject = placed.gameObject;
				}
				if (_InstanceGameObject == null) {
					_InstanceGameObject = new GameObject();
					_InstanceGameObject.name = Instance.instanceName;
				}
				_InstanceGameObject.transform.SetParent(Root.transform);
			}
			return _InstanceGameObject;
		}
	}

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = InstanceGameObject.GetComponent<T>();
				if (_instance == null) {
					_instance = InstanceGameObject.AddComponent<T>();
				}

				_instance.Init();
			}
			return _instance;
		}
	}

	#endregion Properties

	#region Virual&Abstract Methods

	protected abstract void Init();

	#endregion Virual&Abstract Methods

	#region Singleton Management
	void Awake() {
		// A second copy of T destroys its whole GameObject at once; the first copy registers
		// through Instance, which resolves to a placed component and runs Init.
		if (_instance != this) {
			if (_instance != null) {
				DestroyImmediate(gameObject);
				Debug.Log(instanceName + " already exist !");
			}
			else {
				_instance = Instance;
			}
		}
	}

	#endregion Singleton Management
}

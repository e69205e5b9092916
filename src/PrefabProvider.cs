using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of prefabs by name, filled in the inspector. Instances are put under the object that
/// carries the anchor tag ("UIAnchor", "UIAnchorOver") and started like GameObjectProvider does.
/// </summary>
public class PrefabProvider : MonoBehaviour {
	public static PrefabProvider Instance;

	public GameObject[] prefabs;

	Dictionary<string, GameObject> dict;

	void Awake() {
		Instance = this;
		dict = new Dictionary<string, GameObject>();
		if (prefabs == null)
			return;
		foreach (GameObject prefab in prefabs) {
			if (prefab != null)
				dict[prefab.name] = prefab;
		}
	}

	void OnDestroy() {
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// The prefab itself (not an instance); null for an empty or unknown name.
	/// </summary>
	public GameObject GetPrefabObject(string prefabName) {
		GameObject prefab;
		if (string.IsNullOrEmpty(prefabName) || !dict.TryGetValue(prefabName, out prefab))
			return null;
		return prefab;
	}

	public GameObject InstancePrefab(string prefabName, object arg, string anchorTag) {
		return InstancePrefab(GetPrefabObject(prefabName), arg, anchorTag);
	}

	/// <summary>
	/// The instance keeps the prefab's local position, rotation and scale under the anchor. A null
	/// or unknown anchor tag leaves it at the root. Returns null for a null prefab.
	/// </summary>
	public GameObject InstancePrefab(GameObject prefab, object arg, string anchorTag) {
		if (prefab == null)
			return null;
		GameObject obj = Place(prefab, anchorTag);
		Startup(obj, arg);
		return obj;
	}

	/// <summary>
	/// Position and rotation are local to the anchor (world values when there is none).
	/// </summary>
	public GameObject InstancePrefab(string prefabName, Vector3 pos, Quaternion rot, object arg, string anchorTag) {
		GameObject prefab = GetPrefabObject(prefabName);
		if (prefab == null)
			return null;
		GameObject obj = Place(prefab, anchorTag);
		obj.transform.localPosition = pos;
		obj.transform.localRotation = rot;
		Startup(obj, arg);
		return obj;
	}

	/// <summary>
	/// An instance under the object tagged anchorTag (at the root when there is none).
	/// </summary>
	static GameObject Place(GameObject prefab, string anchorTag) {
		GameObject obj = Instantiate(prefab);
		GameObject anchor = string.IsNullOrEmpty(anchorTag) ? null : GameObject.FindGameObjectWithTag(anchorTag);
		if (anchor != null)
			obj.transform.SetParent(anchor.transform, false);
		return obj;
	}

	static void Startup(GameObject obj, object arg) {
		DCObject dco = obj.GetComponent<DCObject>();
		if (dco != null)
			dco.Startup(arg);
		else
			obj.SetActive(true);
	}
}

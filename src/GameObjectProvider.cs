using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of the scene's named objects, filled in the inspector (most of them start inactive, so
/// GameObject.Find could not reach them). Objects are started, quit and killed through their
/// DCObject when they have one.
/// </summary>
public class GameObjectProvider : MonoBehaviour {
	public static GameObjectProvider Instance;

	public GameObject[] objects;

	Dictionary<string, GameObject> dict;

	void Awake() {
		Instance = this;
		dict = new Dictionary<string, GameObject>();
		if (objects == null)
			return;
		foreach (GameObject obj in objects) {
			if (obj != null)
				dict[obj.name] = obj;
		}
	}

	void OnDestroy() {
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Null for an empty or unknown name.
	/// </summary>
	public GameObject GetObject(string objName) {
		GameObject obj;
		if (string.IsNullOrEmpty(objName) || !dict.TryGetValue(objName, out obj))
			return null;
		return obj;
	}

	public PlayMakerFSM GetFSM(string objName) {
		GameObject obj = GetObject(objName);
		return obj == null ? null : obj.GetComponent<PlayMakerFSM>();
	}

	public void StartupObject(string objName, object arg = null) {
		StartupObject(GetObject(objName), arg);
	}

	/// <summary>
	/// Activates the object, through DCObject.Startup(arg) when it has one.
	/// </summary>
	public void StartupObject(GameObject obj, object arg = null) {
		if (obj == null)
			return;
		DCObject dco = obj.GetComponent<DCObject>();
		if (dco != null)
			dco.Startup(arg);
		else
			obj.SetActive(true);
	}

	public void QuitObject(string objName) {
		QuitObject(GetObject(objName));
	}

	/// <summary>
	/// Deactivates the object, through DCObject.Quit when it has one.
	/// </summary>
	public void QuitObject(GameObject obj) {
		if (obj == null)
			return;
		DCObject dco = obj.GetComponent<DCObject>();
		if (dco != null)
			dco.Quit();
		else
			obj.SetActive(false);
	}

	/// <summary>
	/// Destroys the object, through DCObject.Kill when it has one.
	/// </summary>
	public void KillObject(GameObject obj) {
		if (obj == null)
			return;
		DCObject dco = obj.GetComponent<DCObject>();
		if (dco != null)
			dco.Kill();
		else
			Destroy(obj);
	}
}

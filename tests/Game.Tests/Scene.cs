using System;
using UnityEngine;

// What the editor's scene would hold: objects whose fields are filled before Awake runs.
static class Scene
{
	public static T Add<T>(string name, Action<T> fill = null, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		var c = go.AddComponent<T>();
		fill?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	public static void Run(float seconds, float dt = 0.02f)
	{
		for (float t = 0; t < seconds - 1e-4f; t += dt) Engine.Step(dt);
	}
}

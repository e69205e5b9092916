using System;
using UnityEngine;

// What the editor's scene would hold: objects whose fields are filled before Awake runs.
static class Scene
{
	/// <summary>An empty world with its own persistent-data folder (PlayerPrefs, saves), as at a first install.</summary>
	public static string Fresh()
	{
		// The Resources/ folder of this checkout, wherever the build output lies.
		Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Here()), "../../Resources")));
		var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		Engine.Reset();
		PathologicalGames.PoolManager.Pools.Clear();
		StartFlag.isStart = false;
		return dir;
	}

	static string Here([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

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

using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

// Scene pieces the UI tests share: child widgets, the sound table and its pooled player.
static class UiKit
{
	/// <summary>A child object of parent (a prefab too) carrying a T.</summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>A button object whose T hears its clicks; press it with Press.</summary>
	public static T Btn<T>(Action<T> fill = null) where T : Component => Scene.Add<T>(typeof(T).Name, b => { b.gameObject.AddComponent<Button>(); fill?.Invoke(b); });

	public static void Press(Component b) => b.GetComponent<Button>().onClick.Invoke();

	public static void Sprites() => Scene.Add<SpriteProvider>("sprites", s => s.preparedSprite = new[] { new Sprite { name = "flower" }, new Sprite { name = "coin" } });

	public static GameObject Tagged(string name, string tag) => new GameObject(name) { tag = tag };

	/// <summary>SettingData, the sound table (name, clip length, volume, max copies) and the pooled
	/// "audioPrefab", then the first half second, when sounds are dropped, run out.</summary>
	public static void Sounds(params (string name, float length, float volume, int max)[] table)
	{
		StartFlag.isStart = true;
		Scene.Add<SettingData>("setting");
		Scene.Add<AudioProvider>("audio", a => a.audioData = table.Select(s =>
			new DCAudioData { name = s.name, clip = new AudioClip(s.name, s.length), volume = s.volume, maxCopies = s.max }).ToArray());
		var prefab = Engine.MakePrefab(new GameObject("audioPrefab"));
		prefab.AddComponent<AudioSource>().playOnAwake = false;
		prefab.AddComponent<DCAudioControlPoolSpawner>();
		Engine.RegisterResource("audioPrefab", prefab);
		Scene.Run(0.52f);
	}

	/// <summary>The pooled sounds now playing, by clip name.</summary>
	public static AudioSource[] Playing(string name = null) =>
		!PoolManager.Pools.TryGetValue("audio", out var pool) ? new AudioSource[0] :
		pool.GetComponentsInChildren<AudioSource>().Where(s => s.gameObject.activeSelf && s.isPlaying && (name == null || s.clip.name == name)).ToArray();
}

/// <summary>Receives messages: "Hit" with or without an argument.</summary>
public class UiInbox : MonoBehaviour
{
	public readonly List<string> got = new List<string>();
	void Hit(string arg) => got.Add(arg ?? "-");
}

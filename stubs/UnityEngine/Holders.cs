// Stand-in for the Unity engine's camera, rendering, animation, audio, text, GUI and 3D-collider
// classes: plain holders of the values set on them, with the few rules the game relies on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera; aspect follows Screen.width / Screen.height.</summary>
	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		public Camera() { lock (all) all.Add(this); }
		/// <summary>The first enabled, active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				lock (all)
				{
					all.RemoveAll(c => c == null);
					return all.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");
				}
			}
		}
		public float orthographicSize = 5f;
		float halfW => orthographicSize * Screen.width / Screen.height;
		public Vector3 ViewportToWorldPoint(Vector3 v) => transform.position
			+ transform.rotation * new Vector3((v.x - 0.5f) * 2f * halfW, (v.y - 0.5f) * 2f * orthographicSize, v.z);
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3(l.x / (2f * halfW) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}
	}

	/// <summary>Shader properties by name; a texture's scale is (1, 1) and its offset (0, 0) until set.</summary>
	public class Material : Object
	{
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		public void SetFloat(string prop, float v) => floats[prop] = v;
		public void SetTextureOffset(string prop, Vector2 v) => offsets[prop] = v;
		public void SetTextureScale(string prop, Vector2 v) => scales[prop] = v;
		public Vector2 GetTextureScale(string prop) => scales.TryGetValue(prop, out var v) ? v : Vector2.one;
	}

	/// <summary>Reading material gives this renderer its own copy of the shared material (once), as in Unity.</summary>
	public class Renderer : Component
	{
		[SerializeField] Material shared;
		bool owned;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public Material sharedMaterial { get => shared; set { shared = value; owned = false; } }
		public Material material
		{
			get
			{
				if (!owned && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; owned = true; }
				return shared;
			}
			set { shared = value; owned = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetVertexCount(int n) => Array.Resize(ref positions, n);
		public void SetPosition(int i, Vector3 p) => positions[i] = p;
		public void SetWidth(float start, float end) { }
	}

	public class TrailRenderer : Renderer { public float time = 5f; }

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f, startSpeed = 5f, startSize = 1f;
		/// <summary>Removes the live particles; the stand-in simulates none.</summary>
		public void Clear() { }
	}

	/// <summary>Holds the state last played or cross-faded to.</summary>
	public class Animator : Behaviour
	{
		public string stateName;
		public void Play(string state, int layer, float normalizedTime) { stateName = state; }
		public void CrossFade(string state, float transitionDuration) { stateName = state; }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public readonly List<(Transform mix, bool recursive)> mixingTransforms = new List<(Transform, bool)>();
		public void AddMixingTransform(Transform mix, bool recursive) => mixingTransforms.Add((mix, recursive));
	}

	/// <summary>The state of the clip it holds, found by the clip's name; Play starts that clip.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<AnimationClip, AnimationState> states = new Dictionary<AnimationClip, AnimationState>();
		public AnimationClip clip;
		public AnimationState this[string name] =>
			clip == null || clip.name != name ? null : states.TryGetValue(clip, out var s) ? s : states[clip] = new AnimationState();
		public bool Play() => clip != null;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Play starts the clip; it is playing until Stop or until its object or it is disabled, or, unless
	/// it loops, until clip.length / pitch seconds of real (unscaled) time have passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f, pitch = 1f, spatialBlend, spread, minDistance = 1f, maxDistance = 500f;
		float startTime = float.NaN;
		public bool isPlaying => !float.IsNaN(startTime) && clip != null && enabled && gameObject.activeInHierarchy
			&& (loop || Time.realtimeSinceStartup - startTime < clip.length / Math.Max(Math.Abs(pitch), 1e-6f));
		public void Play() { if (clip != null) startTime = Time.realtimeSinceStartup; }
		public void Stop() => startTime = float.NaN;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>There is no render target to copy from: the pixels stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Sprite : Object
	{
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { rect = rect, name = texture != null ? texture.name : "" };
	}

	public class Font : Object { public Material material = new Material(); }

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component { public Mesh mesh; }

	public class Cloth : Component { public bool enabled = true; }

	public class CanvasRenderer : Component { }

	public class CanvasGroup : Component { public float alpha = 1f; }

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
	}

	public struct RaycastHit { public Collider collider; }

	public static class QualitySettings { public static int vSyncCount = 1; }

	public class GUIStyle { public int fontSize; }

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle(), textArea = new GUIStyle();
	}

	/// <summary>Immediate-mode GUI: Button answers true, during the next frame, for a label the host pressed (Press).</summary>
	public static class GUI
	{
		static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();
		public static GUISkin skin = new GUISkin();
		/// <summary>Host side, between frames: GUI.Button with this label answers true during the next frame (Engine.Step).</summary>
		public static void Press(string label)
		{
			foreach (var k in new List<string>(pressed.Keys)) if (pressed[k] <= Time.frameCount) pressed.Remove(k);
			pressed[label] = Time.frameCount + 1;
		}
		public static bool Button(Rect position, string text) => pressed.TryGetValue(text, out int f) && f == Time.frameCount;
		public static void Label(Rect position, string text) { }
		public static string TextArea(Rect position, string text, int maxLength) =>
			text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
	}
}

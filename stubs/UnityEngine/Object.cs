// Stand-in for UnityEngine.Object: names, the "destroyed is null" comparison, Destroy (deferred to
// the end of the frame), DontDestroyOnLoad, Instantiate (a copy made the way Unity's serializer
// does) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = string.Empty;
		public virtual string name { get => objName; set => objName = value; }

		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		/// <summary>Destroys at the end of this frame, or t seconds (scaled time) from now.</summary>
		public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		/// <summary>Keeps the root of obj's hierarchy through level loads.</summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

		/// <summary>Active objects, or components of the type on active objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// This is only a shallow copy, so reference fields such as lists and dictionaries
				// stay shared with the original. Unity instantiates a non-GameObject object
				// through its serializer, which copies serialized lists and class fields.
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.deferAwake++;
			try
			{
				var root = CloneTree(src, map);
				new Copier(map).CopyAll();
				root.name = src.name + "(Clone)";
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
				if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
			}
			finally { Engine.EndDefer(); }
			return (Object)map[original];
		}

		/// <summary>New objects and components (fresh instances: field initialisers run), not yet filled.</summary>
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelf = src.activeSelf;
			map[src] = go;
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				go.Attach(copy);
			}
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		/// <summary>Unity's serializer rules: public or [SerializeField] fields, not [NonSerialized],
		/// readonly or delegates; arrays, List&lt;T&gt; and [Serializable] classes copied, not shared;
		/// objects of the copied hierarchy pointed at their copies, outside objects kept.</summary>
		sealed class Copier
		{
			static readonly Dictionary<Type, FieldInfo[]> plans = new Dictionary<Type, FieldInfo[]>();
			readonly Dictionary<object, object> map;
			public Copier(Dictionary<object, object> map) { this.map = map; }

			public void CopyAll()
			{
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Transform t) ((Transform)pair.Value).CopyLocal(t);
					else if (pair.Key is Component c)
					{
						if (c is Behaviour b) ((Behaviour)pair.Value).enabledField = b.enabledField;
						CopyFields(c, pair.Value);
					}
				}
			}

			static FieldInfo[] Plan(Type type)
			{
				lock (plans)
				{
					if (plans.TryGetValue(type, out var p)) return p;
					var list = new List<FieldInfo>();
					for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
						&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ValueType); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
								list.Add(f);
					return plans[type] = list.ToArray();
				}
			}

			static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();
			/// <summary>A struct without references inside: a boxed copy is already a full copy.</summary>
			static bool Plain(Type t)
			{
				lock (plain) if (plain.TryGetValue(t, out var p)) return p;
				bool r = true;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					r &= f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && f.FieldType != t && Plain(f.FieldType));
				lock (plain) plain[t] = r;
				return r;
			}

			static bool Serializable(Type t)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
				if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
				// Nested types such as List<List<int>> or an array of lists pass here because the
				// check recurses. Unity's serializer skips fields of such nested collection types.
				if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
				return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
					&& t.Assembly != typeof(object).Assembly;
			}

			void CopyFields(object from, object to)
			{
				foreach (var f in Plan(from.GetType())) f.SetValue(to, Copy(f.GetValue(from)));
			}

			object Copy(object v)
			{
				// A null field stays null in the copy, whereas Unity's serializer gives a null
				// field of a [Serializable] class type a new instance.
				if (v is null || v is string || v is Enum || v.GetType().IsPrimitive) return v;
				if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
				// One list or class instance reached through two fields stays shared in the copy,
				// since the map hands back its first copy. Unity's serializer, without
				// [SerializeReference], gives each field its own copy.
				if (map.TryGetValue(v, out var done)) return done;
				var t = v.GetType();
				if (v is Array a)
				{
					var na = Array.CreateInstance(t.GetElementType(), a.Length);
					map[v] = na;
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i)), i);
					return na;
				}
				if (v is IList list)
				{
					var nl = (IList)Activator.CreateInstance(t);
					map[v] = nl;
					foreach (var e in list) nl.Add(Copy(e));
					return nl;
				}
				if (t.IsValueType)
				{
					if (Plain(t)) return v;
					object box = RuntimeHelpers.GetUninitializedObject(t);
					CopyFields(v, box);
					return box;
				}
				var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n);
				return n;
			}
		}
	}
}

// Stand-in for UnityEngine.GameObject: a named, tagged object holding a Transform and components,
// active or not, found by name or tag, reached by SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy, isAsset;
		bool active = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get => active; internal set => active = value; }

		/// <summary>Active itself and all its parents; never for a prefab (asset) or a destroyed object.</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (var t = transform; ; t = t.parent)
				{
					if (!t.gameObject.active) return false;
					if (t.parent == null) return !t.gameObject.isAsset;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			ChangeActivation(() => active = value);
		}

		/// <summary>Makes a change that may alter activeInHierarchy below this object, then sends
		/// Awake/OnEnable/OnDisable where it did.</summary>
		internal void ChangeActivation(Action change)
		{
			change();
			foreach (var go in Subtree(true))
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour b) Engine.Refresh(b);
		}

		internal List<GameObject> Subtree(bool includeInactive)
		{
			var list = new List<GameObject>();
			void Walk(GameObject g)
			{
				if (!includeInactive && !g.activeInHierarchy) return;
				list.Add(g);
				foreach (var t in g.transform.children.ToArray()) Walk(t.gameObject);
			}
			Walk(this);
			return list;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			if (c is MonoBehaviour b) Engine.Refresh(b);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (transform is RectTransform r) return r;
				var rt = new RectTransform { gameObject = this };
				transform.ReplaceWith(rt);
				components[components.IndexOf(transform)] = rt;
				return transform = rt;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			foreach (var go in Subtree(includeInactive))
				foreach (var c in go.components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		/// <summary>
		/// Compares the whole name only. Unity's Find also accepts a path such as "Parent/Child"
		/// and walks the hierarchy, which this stub does not.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.Find(g => g.activeInHierarchy && g.name == name);
		/// <summary>
		/// A tag that is not defined in the project just finds nothing here and gives null, whereas
		/// Unity throws a UnityException for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.activeInHierarchy && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();

		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options);
	}
}

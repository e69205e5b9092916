// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy with local and world
// position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 lpos;
		Quaternion lrot = Quaternion.identity;
		Vector3 lscale = Vector3.one;
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => par == null ? lpos : par.TransformPoint(lpos);
			set => lpos = par == null ? value : par.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => par == null ? lrot : par.rotation * lrot;
			set => lrot = par == null ? value : Quaternion.Inverse(par.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => par == null ? lscale : Vector3.Scale(par.lossyScale, lscale);

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		internal Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; t != null; t = t.par) p = t.lpos + t.lrot * Vector3.Scale(t.lscale, p);
			return p;
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null) p = par.InverseTransformPoint(p);
			p = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(Div(p.x, lscale.x), Div(p.y, lscale.y), Div(p.z, lscale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform parent { get => par; set => SetParent(value, true); }
		internal Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }

		/// <summary>worldPositionStays keeps the world position, rotation and scale; otherwise the local ones.</summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent is not null && newParent.destroyed) newParent = null;
			if (newParent == par) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			gameObject.ChangeActivation(() => SetParentRaw(newParent));
			if (!worldPositionStays) return;
			position = wp;
			rotation = wr;
			var ps = par == null ? Vector3.one : par.lossyScale;
			lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
		}
		internal void SetParentRaw(Transform p)
		{
			par?.children.Remove(this);
			par = p;
			p?.children.Add(this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>A descendant by name or by a path of names such as "anchor/Image-on".</summary>
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string path) => Find(path);
		public void SetSiblingIndex(int index)
		{
			if (par == null) return;
			par.children.Remove(this);
			par.children.Insert(Math.Clamp(index, 0, par.children.Count), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? rotation * translation : translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		/// <summary>Turns by angle degrees about axis, an axis of this transform.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			var a = axis.normalized * (float)Math.Sin(angle * Mathf.Deg2Rad / 2);
			lrot = lrot * new Quaternion(a.x, a.y, a.z, (float)Math.Cos(angle * Mathf.Deg2Rad / 2));
		}

		/// <summary>Points forward (z) at worldPosition, with up (y) as near worldUp as it can be.</summary>
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 f = (worldPosition - position).normalized;
			if (f.magnitude == 0) return;
			Vector3 r = Cross(worldUp, f).normalized;
			if (r.magnitude == 0) r = Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.up, f).normalized;
			Vector3 u = Cross(f, r);
			// rotation matrix with columns r, u, f, as a quaternion
			float tr = r.x + u.y + f.z, x, y, z, w;
			if (tr > 0) { float s = (float)Math.Sqrt(tr + 1) * 2; w = s / 4; x = (u.z - f.y) / s; y = (f.x - r.z) / s; z = (r.y - u.x) / s; }
			else if (r.x > u.y && r.x > f.z) { float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2; w = (u.z - f.y) / s; x = s / 4; y = (u.x + r.y) / s; z = (f.x + r.z) / s; }
			else if (u.y > f.z) { float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2; w = (f.x - r.z) / s; x = (u.x + r.y) / s; y = s / 4; z = (f.y + u.z) / s; }
			else { float s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2; w = (r.y - u.x) / s; x = (f.x + r.z) / s; y = (f.y + u.z) / s; z = s / 4; }
			rotation = new Quaternion(x, y, z, w);
		}
		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		internal virtual void CopyLocal(Transform src) { lpos = src.lpos; lrot = src.lrot; lscale = src.lscale; }

		/// <summary>Hands this transform's place in the hierarchy and its values to t (AddComponent&lt;RectTransform&gt;).</summary>
		internal void ReplaceWith(Transform t)
		{
			t.CopyLocal(this);
			t.par = par;
			if (par != null) par.children[par.children.IndexOf(this)] = t;
			t.children.AddRange(children);
			foreach (var c in children) c.par = t;
			children.Clear();
			par = null;
			destroyed = true;
		}
	}

	/// <summary>anchoredPosition is the local position in the plane (anchors at the parent's pivot).</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// Both anchors are only stored here, so changing them leaves localPosition unchanged. In
		/// Unity, anchoredPosition is kept and localPosition moves with the anchors.
		/// </summary>
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		internal override void CopyLocal(Transform src)
		{
			base.CopyLocal(src);
			if (src is RectTransform r) { sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
		}
	}
}

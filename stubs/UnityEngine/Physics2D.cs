// Stand-in for Unity's 2D physics: box and circle colliders that only report triggers (by the
// overlap of their world bounds), and Rigidbody2D moved by its velocity. No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal static readonly HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Half size of the local shape before scale and rotation.</summary>
		internal virtual Vector2 LocalHalf(Vector3 scale) => Vector2.zero;

		/// <summary>Axis-aligned world bounds: centre and half extents.</summary>
		void Bounds(out Vector2 center, out Vector2 half)
		{
			var t = transform;
			center = t.TransformPoint(offset);
			var h = LocalHalf(t.lossyScale);
			Vector3 r = t.rotation * Vector3.right;
			float c = Math.Abs(r.x), s = Math.Abs(r.y);
			half = new Vector2(c * h.x + s * h.y, s * h.x + c * h.y);
		}

		/// <summary>OnTriggerEnter2D/Exit2D to both objects of each pair (one a trigger at least)
		/// whose bounds start or stop overlapping; a pair ends too when a collider is disabled or destroyed.</summary>
		internal static void CheckTriggers()
		{
			var live = Engine.colliders.FindAll(c => !c.destroyed && c.enabledField && c.gameObject.activeInHierarchy);
			var centers = new Vector2[live.Count];
			var halves = new Vector2[live.Count];
			for (int i = 0; i < live.Count; i++) live[i].Bounds(out centers[i], out halves[i]);
			var now = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (Math.Abs(centers[i].x - centers[j].x) <= halves[i].x + halves[j].x
						&& Math.Abs(centers[i].y - centers[j].y) <= halves[i].y + halves[j].y)
						now.Add((a, b));
				}
			var nowSet = new HashSet<(Collider2D, Collider2D)>(now);
			foreach (var p in new List<(Collider2D, Collider2D)>(pairs))
				if (!nowSet.Contains(p)) { pairs.Remove(p); Send("OnTriggerExit2D", p.Item1, p.Item2); }
			foreach (var p in now)
				if (pairs.Add(p)) Send("OnTriggerEnter2D", p.Item1, p.Item2);
		}

		static void Send(string message, Collider2D a, Collider2D b)
		{
			if (!a.destroyed) Engine.Send(a.gameObject, message, b, true, SendMessageOptions.DontRequireReceiver);
			if (!b.destroyed) Engine.Send(b.gameObject, message, a, true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 LocalHalf(Vector3 scale) => new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 LocalHalf(Vector3 scale)
		{
			float r = Math.Abs(radius) * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			return new Vector2(r, r);
		}
	}

	/// <summary>Each frame the body moves by its velocity (also when kinematic, as in Unity) and turns
	/// by angularVelocity (degrees/s); forces act on non-kinematic bodies only. Mass and inertia 1, no gravity.</summary>
	public class Rigidbody2D : Component
	{
		const float FixedStep = 0.02f;
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}

		/// <summary>A force over one physics step (0.02 s) at a world point: it pushes and, off centre, turns.</summary>
		public void AddForceAtPosition(Vector2 force, Vector2 point)
		{
			if (isKinematic) return;
			velocity += force * FixedStep;
			Vector2 arm = point - position;
			angularVelocity += (arm.x * force.y - arm.y * force.x) * FixedStep * Mathf.Rad2Deg;
		}
		public void AddTorque(float torque)
		{
			if (!isKinematic) angularVelocity += torque * FixedStep * Mathf.Rad2Deg;
		}

		internal static void Integrate(float dt)
		{
			foreach (var b in Engine.bodies)
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
				var t = b.transform;
				t.position += (Vector3)(b.velocity * dt);
				if (b.angularVelocity != 0) t.rotation = Quaternion.Euler(0, 0, b.angularVelocity * dt) * t.rotation;
			}
		}
	}
}

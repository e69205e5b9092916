// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (with coroutines) and the
// yield instructions WaitForSeconds and WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Components reach their object's data and messages through gameObject, and coroutines sit in
	/// one engine list that Tick resumes each frame once the frame, the Time.now span, the end of
	/// frame or the other coroutine they yielded for has passed.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject?.name ?? base.name; set { if (gameObject != null) gameObject.name = value; else base.name = value; } }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour b && gameObject != null) Engine.Refresh(b);
			}
		}
	}

	/// <summary>Scripts: messages (Awake, Start, Update, ...) are found by name; see Engine.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent, queued;

		/// <summary>Runs routine at once up to its first yield; refused (null) on an inactive object, as in Unity.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.argc == 0 ? null : new[] { value });
			return Coroutine.Start(this, routine);
		}
		public void StopAllCoroutines() { foreach (var c in Engine.routines) if (c.owner == this) c.done = true; }
	}

	public class YieldInstruction { }

	/// <summary>Waits the given seconds of scaled time (Time.time).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes after LateUpdate and OnGUI of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int readyFrame;
		internal double readyTime;
		internal Coroutine waitFor, waiter;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			Engine.routines.Add(c);
			c.Resume();
			return c;
		}

		/// <summary>Runs to the next yield and sets what it waits for.</summary>
		internal void Resume()
		{
			object y;
			try
			{
				if (done || !routine.MoveNext()) { Finish(); return; }
				y = routine.Current;
			}
			catch (Exception e) { Engine.Report(e); Finish(); return; }
			waitFor = null; endOfFrame = false; readyTime = 0;
			readyFrame = Time.frameCount + 1;
			// Any other yielded value, such as an AsyncOperation, waits just one frame in this
			// stub, unlike Unity, which resumes after an AsyncOperation is done.
			switch (y)
			{
				case WaitForSeconds w: readyTime = Time.now + w.seconds; break;
				case WaitForEndOfFrame _:
					endOfFrame = true;
					readyFrame = Engine.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
					break;
				case Coroutine c: WaitOn(c); break;
				case IEnumerator e: WaitOn(Start(owner, e)); break;
			}
		}

		void WaitOn(Coroutine c)
		{
			if (c == null || c.done) return;
			waitFor = c;
			c.waiter = this;
		}

		/// <summary>Done: a coroutine waiting on this one goes on at once, as in Unity.</summary>
		void Finish()
		{
			done = true;
			var w = waiter;
			waiter = null;
			if (w != null && !w.done && w.waitFor == this) { w.waitFor = null; w.Resume(); }
		}

		/// <summary>Resumes the coroutines due in this phase of the frame.</summary>
		internal static void Tick(bool endOfFramePhase)
		{
			var list = Engine.routines;
			int n = list.Count;
			for (int i = 0; i < n; i++)
			{
				var c = list[i];
				if (c.done || c.waitFor != null || c.endOfFrame != endOfFramePhase) continue;
				if (Time.frameCount < c.readyFrame || Time.now < c.readyTime - 1e-6) continue;
				if (!c.owner.gameObject.activeInHierarchy || c.owner.destroyed) { c.done = true; continue; }
				c.Resume();
			}
			list.RemoveAll(c => c.done);
		}
	}
}

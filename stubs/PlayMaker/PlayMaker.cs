// Stands in for PlayMaker (Hutong Games): the PlayMakerFSM component, its state machine, state
// actions and the variable and attribute types the game's actions use. The graphs are scene content;
// a host builds one in code: fsmComponent.Fsm.AddState("a", actions...).AddTransition("a", "EVENT", "b").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	Fsm fsm;
	public Fsm Fsm => fsm ??= new Fsm(this);
	public string ActiveStateName => Fsm.ActiveStateName;
	public void SendEvent(string eventName) => Fsm.Event(eventName);
	void Start() => Fsm.Start();
	void Update() => Fsm.Update();
}

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
		readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
		int entered; // counts state entries, so a switch made inside an action is noticed

		public Fsm(PlayMakerFSM owner) { Owner = owner; }
		public PlayMakerFSM Owner { get; }
		public GameObject GameObject => Owner.gameObject;
		/// <summary>The state entered on start; the first state added unless set.</summary>
		public string StartState;
		public FsmState ActiveState { get; private set; }
		public string ActiveStateName => ActiveState == null ? string.Empty : ActiveState.Name;

		public Fsm AddState(string name, params FsmStateAction[] actions)
		{
			states[name] = new FsmState(name, actions);
			foreach (var a in actions) a.Fsm = this;
			StartState ??= name;
			return this;
		}

		public Fsm AddTransition(string fromState, string eventName, string toState)
		{
			states[fromState].Transitions[eventName] = toState;
			return this;
		}

		public Fsm AddGlobalTransition(string eventName, string toState)
		{
			globalTransitions[eventName] = toState;
			return this;
		}

		/// <summary>An unset target (null or no GameObject) means the FSM's own object.</summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) =>
			ownerDefault != null && ownerDefault.GameObject != null ? ownerDefault.GameObject : GameObject;

		/// <summary>Enters the start state once; events sent earlier start the FSM first.</summary>
		public void Start()
		{
			if (ActiveState == null && StartState != null) SwitchTo(StartState);
		}

		/// <summary>Follows the global transition of that name, else the active state's; unknown events are ignored.</summary>
		public void Event(string eventName)
		{
			Start();
			if (ActiveState != null && (globalTransitions.TryGetValue(eventName, out var to) || ActiveState.Transitions.TryGetValue(eventName, out to)))
				SwitchTo(to);
		}

		void SwitchTo(string name)
		{
			var next = states[name];
			if (ActiveState != null) foreach (var a in ActiveState.Actions) a.OnExit();
			ActiveState = next;
			int entry = ++entered;
			foreach (var a in next.Actions) a.Finished = false;
			foreach (var a in next.Actions)
			{
				a.OnEnter();
				if (entry != entered) return;
			}
			CheckFinished(entry);
		}

		void CheckFinished(int entry)
		{
			if (entry == entered && ActiveState.Actions.All(a => a.Finished)) Event("FINISHED");
		}

		public void Update()
		{
			if (ActiveState == null) return;
			int entry = entered;
			foreach (var a in ActiveState.Actions)
			{
				if (!a.Finished) a.OnUpdate();
				if (entry != entered) return;
			}
			CheckFinished(entry);
		}
	}

	public class FsmState
	{
		public FsmState(string name, FsmStateAction[] actions) { Name = name; Actions = actions; }
		public string Name { get; }
		public FsmStateAction[] Actions { get; }
		internal readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }
		public bool Finished { get; internal set; }
		/// <summary>The editor's defaults; the FSM never calls it.</summary>
		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }
		/// <summary>When every action of the state has finished, the FSM gets the FINISHED event.</summary>
		public void Finish() => Finished = true;
	}

	public abstract class BaseAnimationAction : FsmStateAction
	{
		protected Animation animation { get; private set; }
		protected bool UpdateCache(GameObject go)
		{
			animation = go != null ? go.GetComponent<Animation>() : null;
			return animation != null;
		}
	}

	public class FsmString
	{
		public string Value;
		public static implicit operator FsmString(string value) => new FsmString { Value = value };
	}

	public class FsmBool
	{
		public bool Value;
		public static implicit operator FsmBool(bool value) => new FsmBool { Value = value };
	}

	public class FsmFloat
	{
		public float Value;
		public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
	}

	public class FsmOwnerDefault
	{
		public GameObject GameObject;
	}

	public enum ActionCategory { Animation }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
		public ActionCategoryAttribute(ActionCategory category) { }
	}

	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	public sealed class RequiredFieldAttribute : Attribute { }

	public sealed class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type) { }
	}
}

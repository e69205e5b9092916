/*
 * Observable value holders: setting VAL or Val stores the value and passes it to the subscribed
 * handlers, with the range variants first clamping it into [lowLimit, highLimit]. The Obs types
 * are structs, so each copy carries its own value and handler list, and changes to one copy do not
 * reach another. The DCEncrypt classes are serializable by Unity, with their event excluded from
 * serialization.
 */
using UnityEngine;
using System;
using System.Linq;

#region Obs Class
public struct ObsInt
{
	private int val;
	/// <summary>
	/// OnAction skips a handler already in the invocation list, so subscribing twice still calls it
	/// once.
	/// </summary>
	private event System.Action<int> onAction;
	public event System.Action<int> OnAction
	{
		add
		{
			if(onAction == null || !onAction.GetInvocationList().Contains(value))
				onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	public event System.Action<int> JustAction
	{
		add
		{
			// JustAction drops every earlier handler, leaving the new one as the only subscriber.
			onAction = null;
			onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	
	public int VAL
	{
		get
		{
			return val;
		}
		set
		{
			{
				// Handlers run on every set, even when the value is unchanged.
				val = value;
				doAction();
			}
		}
	}
	
	public void doAction()
	{
		if(onAction != null)
			onAction(val);
	}
}

public struct ObsIntRange
{
	private int val;
	public int lowLimit;
	public int highLimit;
	
	private event System.Action<int> onAction;
	public event System.Action<int> OnAction
	{
		add
		{
			if(onAction == null || !onAction.GetInvocationList().Contains(value))
				onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	public event System.Action<int> JustAction
	{
		add
		{
			onAction = null;
			onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	
	public int VAL
	{
		get
		{
			return val;
		}
		set
		{
			{
				val = value;
				
				// E.g. with limits 0 and 10, setting 15 stores 10 and the handlers receive 10, not
				// 15.
				if(val < lowLimit)
				{
					val = lowLimit;
				}
				else if(val > highLimit)
				{
					val = highLimit;
				}
				
				doAction();
			}
		}
	}
	
	public void doAction()
	{
		if(onAction != null)
			onAction(val);
	}
	
	public static ObsIntRange op_Implicit(int low, int high)
	{
		// val starts at 0 and is not clamped until the first set, so a range built with (5, 10)
		// reads 0 at first.
		return new ObsIntRange{lowLimit = low, highLimit = high};
	}
	
	
}

public struct ObsFloat
{
	private float val;
	private event System.Action<float> onAction;
	public event System.Action<float> OnAction
	{
		add
		{
			if(onAction == null || !onAction.GetInvocationList().Contains(value))
				onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	public event System.Action<float> JustAction
	{
		add
		{
			onAction = null;
			onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	
	public float VAL
	{
		get
		{
			return val;
		}
		set
		{
			{
				val = value;
				doAction();
			}
		}
	}
	
	public void doAction()
	{
		if(onAction != null)
			onAction(val);
	}
}

public struct ObsFloatRange
{
	private float val;
	public float lowLimit;
	public float highLimit;

	private event System.Action<float> onAction;
	public event System.Action<float> OnAction
	{
		add
		{
			if(onAction == null || !onAction.GetInvocationList().Contains(value))
				onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	public event System.Action<float> JustAction
	{
		add
		{
			onAction = null;
			onAction += value;
		}
		remove
		{
			onAction -= value;
		}
	}
	
	public float VAL
	{
		get
		{
			return val;
		}
		set
		{
			{
				val = value;
				
				if(val < lowLimit)
				{
					val = lowLimit;
				}
				else if(val > highLimit)
				{
					val = highLimit;
				}
				
				doAction();
			}
		}
	}
	
	public void doAction()
	{
		if(onAction != null)
			onAction(val);
	}

	public static ObsFloatRange op_Implicit(float low, float high)
	{
		return new ObsFloatRange{lowLimit = low, highLimit = high};
	}
}
#endregion

[System.Serializable]
public class DCEncryptInt
{
	
	[UnityEngine.SerializeField]
	public int val;
	
	[UnityEngine.SerializeField]
	public int Val
	{
		get
		{
			return val;
		}
		
		set
		{
			// Only the Val setter raises OnValueChange; writing the public val field directly
			// skips it.
			val = value;
			
			if(onValueChange != null)
				onValueChange(this.Val);
		}
	}

	public DCEncryptInt()
	{
	}
		
	[field: System.NonSerialized] 
		private event System.Action<int> onValueChange;

	public event System.Action<int> OnValueChange
	{
		add
		{
			if(onValueChange == null || !onValueChange.GetInvocationList().Contains(value))
				onValueChange += value;
		}
		remove
		{
			onValueChange -= value;
		}
	}
}

[System.Serializable]
public class DCEncryptFloat
{
	
	[UnityEngine.SerializeField]
	public float val;
	
	[UnityEngine.SerializeField]
	public float Val
	{
		get
		{
			return val;
		}
		
		set
		{
			val = value;
			
			if(onValueChange != null)
				onValueChange(this.Val);
		}
	}
	
	public DCEncryptFloat()
	{
	}
		
	[field: System.NonSerialized] 
		private event System.Action<float> onValueChange;

	public event System.Action<float> OnValueChange
	{
		add
		{
			if(onValueChange == null || !onValueChange.GetInvocationList().Contains(value))
				onValueChange += value;
		}
		remove
		{
			onValueChange -= value;
		}
	}
}

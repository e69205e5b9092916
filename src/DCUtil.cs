/*
 * Defines an integer grid coordinate plus four DCAction structs, for zero to three arguments, that
 * each wrap one delegate behind two events. OnAction adds a handler only if an equal delegate is
 * not already subscribed, and removes only one that is. JustAction replaces every handler with the
 * new one. doAction does nothing when no handler is attached. Because these are structs, each copy
 * holds its own delegate, so subscribe through the stored field and not through a copy returned by
 * a property or method.
 */
using UnityEngine;
using System.Linq;

public struct GridVector {
  public int x;
  public int y;

  public GridVector (int _x, int _y) {
    x = _x;
    y = _y;
  }
}

public struct DCAction {
  private System.Action onAction;

  public event System.Action OnAction {
    add {
      // Contains compares delegates by target and method, so adding the same handler twice still
      // leaves one call per doAction.
      if ( onAction == null || !onAction.GetInvocationList().Contains(value) )
        onAction += value;
    }
    remove {
      if ( onAction != null && onAction.GetInvocationList().Contains(value) )
        onAction -= value;
    }
  }

  public event System.Action JustAction {
    add {
      // Clearing first means this add drops all earlier subscribers, whichever event added them.
      onAction = null;
      onAction += value;
    }
    remove {
      onAction -= value;
    }
  }

  public void doAction() {
    if ( onAction != null )
      onAction();
  }
}

/// <summary>
/// Same behaviour as DCAction, passing one argument to the handlers.
/// </summary>
public struct DCAction<T> {
  private System.Action<T> onAction;

  public event System.Action<T> OnAction {
    add {
      if ( onAction == null || !onAction.GetInvocationList().Contains(value) )
        onAction += value;
    }
    remove {
      if ( onAction != null && onAction.GetInvocationList().Contains(value) )
        onAction -= value;
    }
  }

  public event System.Action<T> JustAction {
    add {
      onAction = null;
      onAction += value;
    }
    remove {
      onAction -= value;
    }
  }

  public void doAction(T arg) {
    if ( onAction != null )
      onAction(arg);
  }
}

public struct DCAction<T, U> {
  private System.Action<T, U> onAction;

  public event System.Action<T, U> OnAction {
    add {
      if ( onAction == null || !onAction.GetInvocationList().Contains(value) )
        onAction += value;
    }
    remove {
      if ( onAction != null && onAction.GetInvocationList().Contains(value) )
        onAction -= value;
    }
  }

  public event System.Action<T, U> JustAction {
    add {
      onAction = null;
      onAction += value;
    }
    remove {
      onAction -= value;
    }
  }

  public void doAction(T arg, U arg2) {
    if ( onAction != null )
      onAction(arg, arg2);
  }
}

public struct DCAction<T, U, V> {
  private System.Action<T, U, V> onAction;

  public event System.Action<T, U, V> OnAction {
    add {
      if ( onAction == null || !onAction.GetInvocationList().Contains(value) )
        onAction += value;
    }
    remove {
      if ( onAction != null && onAction.GetInvocationList().Contains(value) )
        onAction -= value;
    }
  }

  public event System.Action<T, U, V> JustAction {
    add {
      onAction = null;
      onAction += value;
    }
    remove {
      onAction -= value;
    }
  }

  public void doAction(T arg, U arg2, V arg3) {
    if ( onAction != null )
      onAction(arg, arg2, arg3);
  }
}

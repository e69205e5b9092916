/*
 * Base component for objects with a managed lifecycle. Startup enables the component and activates
 * the object. Quit deactivates it, either at once or at the end of the frame when
 * isQuitUsingCoroutine is set. Kill destroys the object, and the three action-stage methods call
 * doAction on their assigned DCAction fields.
 */
using UnityEngine;
using System.Collections;

public class DCObject : MonoBehaviour {
	//Used to execute commands at certain action stages
	public DCAction OnActionStart;
	public DCAction OnActionImpact;
	public DCAction OnActionEnd;

	/// <summary>
	/// When true, Quit deactivates through QuitCoroutine instead of immediately.
	/// </summary>
	public bool isQuitUsingCoroutine;

	public virtual void Startup() {
		enabled = true;
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The argument is ignored here, so subclasses must override this overload to use it.
	/// </summary>
	public virtual void Startup(object arg) {
		Startup();
	}
	
	public virtual void Quit() {
		if (isQuitUsingCoroutine) {
			StartCoroutine(QuitCoroutine());
		} else {
			gameObject.SetActive(false);
		}
	}
	
	public virtual void Kill()
	{
        // The object is destroyed after a 0.001 second delay while time runs, and immediately when
        // the time scale is zero or below.
        if (Time.timeScale > 0)
            Destroy(gameObject, 0.001f);
		else
            Destroy(gameObject);
	}

	public virtual IEnumerator StartupCoroutine() {
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(true);
	}
	
	public virtual IEnumerator QuitCoroutine() {
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(false);
	}
	
	public virtual void Message(string msg) {}
	
	public virtual void Pause()
	{
	}

	public virtual void Resume()
	{
	
	}

	public virtual T GetValue<T>(string arg) {
		//Can't instantiate type 'T', if it's passed to the funcion as anything else we get null.
		return default(T);
	}

	public void ActionStart()
	{
		OnActionStart.doAction();
	}

	public void ActionImpact()
	{
		OnActionImpact.doAction();
	}

	public void ActionEnd()
	{
		OnActionEnd.doAction();
	}
}

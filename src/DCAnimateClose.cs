using UnityEngine;

/// <summary>
/// Plays a closing animation before the object is quit (deactivated) or killed (destroyed).
/// isQuit and isKill are true while that closing runs, so callers can ignore clicks on a panel
/// that is already on its way out. The wait counts real time, so it also closes while the game is
/// paused.
/// </summary>
public class DCAnimateClose : DCObject {

	public Animator animator;
	public string closeState = "close";
	public float closeTime = 0.25f;

	[HideInInspector]
	public bool isQuit;
	[HideInInspector]
	public bool isKill;

	void OnEnable() {
		isQuit = false;
		isKill = false;
	}

	/// <summary>
	/// Starting again during a quit cancels that quit.
	/// </summary>
	public override void Startup() {
		if (isQuit) {
			DCAnimation.Stop(gameObject);
			isQuit = false;
		}
		base.Startup();
	}

	public override void Quit() {
		if (isQuit || isKill)
			return;
		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(false);
			return;
		}
		isQuit = true;
		PlayClose();
		DCAnimation.AddWaitAnim(gameObject, closeTime, delegate() {
			isQuit = false;
			gameObject.SetActive(false);
		}, true, false);
	}

	public override void Kill() {
		if (isKill)
			return;
		if (!gameObject.activeInHierarchy) {
			base.Kill();
			return;
		}
		if (isQuit) {
			DCAnimation.Stop(gameObject);
			isQuit = false;
		}
		isKill = true;
		PlayClose();
		DCAnimation.AddWaitAnim(gameObject, closeTime, delegate() {
			base.Kill();
		}, true, false);
	}

	void PlayClose() {
		if (animator != null)
			animator.Play(closeState, 0, 0);
	}
}

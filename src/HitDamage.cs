/*
 * Pops a hit-damage sprite scaled to the screen, mirrors it vertically on alternate activations,
 * and deactivates it dur seconds after each start.
 */
using UnityEngine;

/// <summary>
/// Hit damage.
/// </summary>
public class HitDamage : MonoBehaviour 
{
	public float dur;	
	
	public float defaultX = 1360;
	public float defaultY = 768;
	public float scaleFit = 3.53f;

	private Vector3 dScale = Vector3.one;
	private Transform myTrans;
	private Animator anim;
	private float startTime;
	private bool isFlipped;

	void Awake()
	{
		myTrans = transform;
		anim = GetComponent<Animator>();

		ResizeSpriteToScreen();
	}

	void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		// isFlipped toggles before the test, so successive Init calls alternate the Y sign: +1
		// first, then -1.
		myTrans.localScale = new Vector3(dScale.x, ((isFlipped=!isFlipped) ? 1:-1)*dScale.y, dScale.z);
		startTime = Time.time;
		anim.Play("pop", 0, 0);
	}
	
	void Update () 
	{
		if (Time.time > startTime + dur)
			gameObject.SetActive(false);
	}
	
	private void ResizeSpriteToScreen()
	{
		// Y scale is orthographicSize times scaleFit over defaultY, and X uses the same value
		// times the aspect ratio over defaultX. For example, size 5 and fit 3.53 on a 16:9 screen
		// give 17.65/768 and 31.38/1360.
		float screenCamWidth = Camera.main.orthographicSize * scaleFit;
		float projectCamWidth = screenCamWidth/Screen.height * Screen.width;
		dScale = new Vector3(projectCamWidth / defaultX, screenCamWidth / defaultY, 1);
		transform.localScale = new Vector3(projectCamWidth / defaultX, screenCamWidth / defaultY, 1);
	}
}

/*
 * Rotates toward a random local rotation within range of the Awake rotation on the flagged axes
 * with iTween, and picks a new target after each one completes when loop is set.
 */
using UnityEngine;

public class DCRandomRotAnim : MonoBehaviour {
	
	public bool loop;

	public float range;

	public float speed;

	public  bool x;
	public  bool y;
	public  bool z;

	public iTween.EaseType easetype;

	private Vector3 rotCache;

	void Awake()
	{
		rotCache = transform.localEulerAngles;
	}

	void OnEnable()
	{
		// Each target is an offset from rotCache, so offsets never build up.
		transform.localEulerAngles = rotCache;
		RotAnim();
	}

	void OnDisable()
	{
		iTween.Stop(gameObject);
	}
	
	private Vector3 GetRandRot()
	{
		return rotCache + new Vector3(
			x ? Random.Range(-range, range) : 0,
			y ? Random.Range(-range, range) : 0,
			z ? Random.Range(-range, range) : 0 );
	}

	private void RotAnim()
	{
		iTween.RotateTo(gameObject,
		                iTween.Hash("movetopath", false,
		            "islocal", true,
		            "speed", speed,
		            "easetype", easetype,
		            "rotation", GetRandRot(),
		            		"oncomplete", "EndRot")
		            );

	}

	/// <summary>
	/// iTween calls this by name through oncomplete, so renaming it stops the looping.
	/// </summary>
	void EndRot()
	{
		if (loop) RotAnim();
	}
}

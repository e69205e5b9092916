/*
 * Hides a trail right after the object is enabled by setting its time to 0 for trailResetFrame
 * frames. It then restores the original trail time and, if trailTimeChange is nonzero, ramps the
 * time toward trailLimitTime at that rate per second.
 */
using UnityEngine;

public class TrailOpt : MonoBehaviour
{
	public int trailResetFrame = 2;

	public float trailTimeChange;

	public float trailLimitTime;

	private TrailRenderer trail;

	private int resetFrame;

	private float mTime;

	private bool trailTimeChangePhase;

	private void Awake()
	{
		trail = GetComponent<TrailRenderer>();
		if (trail != null)
		{
			// Keeps the length set on the component, to restore after the reset.
			mTime = trail.time;
		}
	}

	private void OnEnable()
	{
		if (trail != null)
		{
			trail.enabled = true;
			// A zero time keeps no trail points for now, and resetFrame counts down the frames
			// until the original length returns.
			trail.time = 0f;
			resetFrame = trailResetFrame;
		}
		trailTimeChangePhase = false;
	}

	private void Update()
	{
		if (resetFrame > 0 && trail != null)
		{
			resetFrame--;
			if (resetFrame <= 0)
			{
				trail.time = mTime;
				resetFrame = 0;
				if (trailTimeChange != 0f)
				{
					trailTimeChangePhase = true;
				}
			}
		}
		if (!trailTimeChangePhase)
		{
			return;
		}
		trail.time += trailTimeChange * Time.deltaTime;
		// Stops in either direction once the limit is reached or passed, and clamps to it. With
		// mTime 0.5, a change of -0.25 and a limit of 0.2, this takes 1.2 seconds.
		if ((trailTimeChange > 0f && trail.time >= trailLimitTime) || (trailTimeChange < 0f && trail.time <= trailLimitTime))
		{
			trailTimeChangePhase = false;
			trail.time = trailLimitTime;
		}
	}
}

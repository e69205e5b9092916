/*
 * Each frame, sets a particle system's emission rate, start speed and start size from curves of
 * time since enable, each only when its dontUse flag is off.
 */
using UnityEngine;

/// <summary>
/// パーティクルRate値を可変します。
/// カーブを使用していろいろ
/// </summary>
public class DCParticleRateAnim : MonoBehaviour {
	
	public ParticleSystem ptc;
	public AnimationCurve rateCrv;
	public AnimationCurve speedCrv;
	public AnimationCurve sizeCrv;
	public bool reset;

	public bool dontUseRate = true;
	public bool dontUseSpeed = true;
	public bool dontUseSize = true;

	private float startTime;

	void Awake()
	{
		if (ptc == null)
		{
			ptc = gameObject.GetComponent<ParticleSystem>();
		}
	}


	void OnEnable()
	{
		// With reset, particles left from a previous enable are cleared before the curves restart.
		if (reset) ptc.Clear();

		startTime = Time.time;
	}

	void Update()
	{
		if (!dontUseRate)
		{
			ptc.emissionRate = rateCrv.Evaluate(Time.time - startTime);
		}

		if (!dontUseSpeed)
		{
			ptc.startSpeed = speedCrv.Evaluate(Time.time - startTime);
		}

		if (!dontUseSize)
		{
			ptc.startSize = sizeCrv.Evaluate(Time.time - startTime);
		}
	}

}

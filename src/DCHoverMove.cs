/*
 * Moves an object along a random local path of ten points around a start position with iTween,
 * looping linearly in ping-pong. The start is taken in Awake, again on each enable when
 * initPosEveryEnable is set, or at the end of the enabling frame when startAtSecondFrame is set.
 * Enabling first stops any earlier tween and pending start.
 */
using UnityEngine;
using System.Collections;

public class DCHoverMove : MonoBehaviour
{
	public bool startAtSecondFrame;

	public float range;

	public float speed;

	public  bool x;
	public  bool y;
	public  bool z;

	public bool initPosEveryEnable;


	public bool useLimit;
	public float upperLimit;
	public float lowLimit;

	
	private Vector3 initPos;

	void
	Awake()
	{
		if (!startAtSecondFrame)
		{
			initPos = transform.localPosition;
		}


	}

	void
	OnEnable()
	{
		// Clearing the previous tween and coroutine keeps a re-enable from stacking two paths.
		iTween.Stop(gameObject);
		StopAllCoroutines();
		if (!startAtSecondFrame)
		{
			if (initPosEveryEnable)
			{
				initPos = transform.localPosition;
			}
			MoveAnim();
		}
		else
		{
			StartCoroutine(StartAtSecondFrame());
		}
	}

	private IEnumerator
	StartAtSecondFrame()
	{
		// The position is read only after this frame ends, so moves made during the frame count
		// toward the centre.
		yield return new WaitForEndOfFrame();
		initPos = transform.localPosition;
		MoveAnim();
	}

	/// <summary>
	/// The offset is clamped so the path's local y stays within lowLimit..upperLimit; the upper limit
	/// is checked first, so the lower one wins if they conflict.
	/// </summary>
	private float
	GetRandomYPos()
	{
		float randy = Random.Range(-range, range);

		if (useLimit)
		{
			if (initPos.y + randy > upperLimit)
			{
				randy = upperLimit - initPos.y;
			}
		}

		if (useLimit)
		{
			if (initPos.y + randy < lowLimit)
			{
				randy = lowLimit - initPos.y;
			}
		}

		return randy;
	}

	private Vector3[]
	GetLoopPath(int pointCount)
	{
		Vector3[] path = new Vector3[pointCount];
		for (int i=0;i < pointCount; i++)
		{
			// Only the y offset passes through the limit clamp; x and z use the raw range.
			path[i] = initPos + 
				new Vector3(
					x ? Random.Range(-range, range) : 0,
					y ? GetRandomYPos() : 0,
					z ? Random.Range(-range, range) : 0 );
		}

		return path;
	}

	public void
	MoveAnim()
	{
		iTween.MoveTo(gameObject, iTween.Hash(
			"movetopath", false,
			"islocal", true,
			"speed", speed,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.pingPong,
			"path", GetLoopPath(10)));
	}
}

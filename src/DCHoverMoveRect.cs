/*
 * Loops a linear ping-pong iTween move through ten random local points within range of a start
 * position on the flagged axes. The start is the local position at Awake, refreshed on each enable
 * when initPosEveryEnable is set.
 */
using UnityEngine;

public class DCHoverMoveRect : MonoBehaviour
{
	public float range;

	public float speed;
	
	public  bool x;
	public  bool y;
	public  bool z;
	
	public bool initPosEveryEnable;
	
	private Vector3 initPos;
	
	void
	Awake()
	{
		var  rectTransform = (transform as RectTransform);
		// The start point is the local position, the space the tween moves in.
		initPos = rectTransform.localPosition;
	}

	void
	OnEnable()
	{
		if (initPosEveryEnable)
		{
			initPos = transform.localPosition;
		}
		// Stopping first keeps a second enable from running two tweens on the object.
		iTween.Stop(gameObject);
		MoveAnim();
	}
	
	private Vector3[]
	GetLoopPath(int pointCount)
	{
		Vector3[] path = new Vector3[pointCount];
		for (int i=0;i < pointCount; i++)
		{
			path[i] = initPos + 
			new Vector3(
				x ? Random.Range(-range, range) : 0,
				y ? Random.Range(-range, range) : 0,
				z ? Random.Range(-range, range) : 0 );
			
		}
		
		return path;
	}
	
	private void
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

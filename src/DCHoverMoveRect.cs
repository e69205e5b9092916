using UnityEngine;

/// <summary>
/// UI variant of the hover loop, driven by iTween over ten random local points.
/// </summary>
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
		iTween.Stop(this.gameObject);
		MoveAnim();
	}
	
	private Vector3[]
	GetLoopPath(int num)
	{
		Vector3[] array = new Vector3[num];
		for (int i=0;i < num; i++)
		{
			array[i] = initPos + 
			new Vector3(
				x ? Random.Range(-range, range) : 0,
				y ? Random.Range(-range, range) : 0,
				z ? Random.Range(-range, range) : 0 );
			
		}
		
		return array;
	}
	
	private void
	MoveAnim()
	{
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"movetopath", false,
			"islocal", true,
			"speed", speed,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.pingPong,
			"path", GetLoopPath(10)));
	}
}

using UnityEngine;

/// <summary>
/// 指定のレンジ内で指定のオブジェクトを動き回らせるコンポーネント
/// </summary>
public class DCRandomMoveToPoint : MonoBehaviour {
	
	public GameObject target;

	public Vector3 minRange;
	public Vector3 maxRange;
	public float speed;
	public iTween.EaseType easetype;

	public float startDelay;

	private float startTime;

	private Vector3 posCache;
	private Quaternion rotCache;

	void Awake()
	{
		if (target == null)
			target = gameObject;

		posCache = target.transform.localPosition;
		rotCache = target.transform.localRotation;
	}

	void OnEnable()
	{
		// Restores the pose captured in Awake so each enable starts from the same place.
		Init ();
		startTime = Time.time;
	}

	private void Init()
	{
		target.transform.localPosition = posCache;
		target.transform.localRotation = rotCache;
	}

	void OnDisable()
	{
		iTween.Stop(target);
	}

	private void StartMove()
	{
		// One random local target inside minRange..maxRange; the object does not move again
		// afterwards.
		iTween.MoveTo(target, iTween.Hash
		              ("islocal", true,	"position", new Vector3(
							Random.Range(minRange.x, maxRange.x), 
							Random.Range(minRange.y, maxRange.y), 
							Random.Range(minRange.z, maxRange.z)),
						"speed", speed,
		              		"easetype", easetype));
	}
	
	// Update is called once per frame
	void Update () {
		// A startTime of 0 or more means a move is pending; setting it to -1 makes the move start
		// only once per enable.
		if (startTime >= 0 && Time.time > startTime + startDelay) {
			startTime = -1; // not starting;
			StartMove();
		}
	}
}

/*
 * Flies a pooled enemy bullet along its local up axis each frame, after Init sets its rotation,
 * power and speed from a BossFire and spawns a firing effect. With targeting on, Update steers it
 * toward the Player-tagged object until within 4 units. Destruction spawns an optional particle
 * and despawns the bullet.
 */
using UnityEngine;

public class EnemyBulletManager : MonoBehaviour
{
	public GameObject bulletFirePrefab;

	[HideInInspector]
	public int pow;

	[HideInInspector]
	public float speed;

	private Transform myTF;

	public bool nonTargeted;
	public bool isBaseUpDir;
	float targetingTime;

	void Awake()
	{
		myTF = GetComponent<Transform>();
	}

	void OnEnable()
	{
	}

	public void Init(BossFire op)
	{
		targetingTime = 0.0f;

		transform.Rotate(Vector3.forward, op.angle);

		pow = op.pow;

		
		if(DataClass.Instance.gameData.GameStage < 22){
			speed = op.speed;
		}else{
			// From stage 22 on, bullets are 20% faster, e.g. speed 5 becomes 6.
			speed = op.speed * 1.2f;
		}
		
		nonTargeted = !op.targeting;
		targetTF = null;
		if(!nonTargeted){
			targetTF = GameObject.FindGameObjectWithTag("Player").transform;
		}
		
		PoolManagerUtility.Spawn("fx", bulletFirePrefab, transform.position, transform.rotation, null);
	}


	public Transform targetTF;
	void Update()
	{
		if(!nonTargeted && targetTF && targetTF.gameObject.activeSelf){
			Vector3 targetDir = (targetTF.position - myTF.position).normalized;
			// Vector3.Angle is unsigned (0 to 180), so a target to the right is mirrored: straight
			// right gives 90, then 270.
			float angle = Vector3.Angle(Vector3.up, targetDir);
			if(targetTF.position.x > myTF.position.x){
				angle = 360.0f - angle;
			}
			Quaternion targetRot = Quaternion.identity;
			targetRot.eulerAngles = new Vector3(0.0f, 0.0f, angle);
			
			// Eases only a fraction of the way each frame, so turning is gradual.
			myTF.rotation = Quaternion.Slerp(myTF.rotation, targetRot, Time.deltaTime * 3.0f);
			
			// Homing ends permanently here; the bullet keeps its last heading.
			if(Vector3.Distance(targetTF.position, myTF.position) < 4.0f){
				nonTargeted = true;
			}
		}

		transform.Translate( Vector3.up * speed * Time.deltaTime);
	}

	public GameObject destructPtcPrefab;
	public void Destruction(Vector3 targetPos)
	{
		if(destructPtcPrefab != null)
		{
			Transform ptc = PoolManagerUtility.Spawn("fx", destructPtcPrefab, null);
			ptc.position = myTF.position;
			// Adding 180 faces the particle away from targetPos.
			ptc.localEulerAngles = new Vector3(0, 0, TransformExtension.AngleToPoint2D(myTF, targetPos) + 180);
		}

		PoolManagerUtility.Despawn(string.Empty, transform, false);
	}
}

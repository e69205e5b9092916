/*
 * Moves a pooled bullet along its local up axis every frame and, for targeted bullets, steers it
 * toward a target for a limited time. Init must run after each spawn: it offsets and rotates the
 * bullet, resets the steering timers and, in the "main" state, locks up-biased bullets onto the
 * object named "target". Update first turns such bullets upright, then homes on the locked target
 * or on the nearest enemy from EnemyControl, and flies straight once the steering time runs out.
 * Destruction spawns an effect facing away from a given point and returns the bullet to the pool.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour {
	public int pow;
	public float speed;
	public bool nonTargeted = false;
	public bool isBaseUpDir = false;
	/// <summary>
	/// Seconds left in which the bullet may still steer; at zero it only flies straight.
	/// </summary>
	float targetedDurationTime = 0.0f;
	/// <summary>
	/// Slerp factor per second, scaled by deltaTime, so at 60 fps each frame covers about 0.0625 of
	/// the remaining turn.
	/// </summary>
	float rotSpeed = 3.75f;
    float maxDurationTime = 0.7f;
    /// <summary>
    /// Seconds an up-biased bullet spends turning back to identity rotation before homing; Init
    /// resets it because pooled bullets are reused.
    /// </summary>
    float baseUpTime = 0.3f;
	public GameObject destructPtcPrefab;
	
	Transform myTF;
	public Transform targetTF = null;
	
	void Awake () {
		myTF = GetComponent<Transform>();
	}

	public void Init(BulletOption op) {
		// Translate and Rotate are relative, so the offset and angle are added to wherever the
		// pool left the bullet.
		transform.Translate(op.pos.x, op.pos.y, 0.0f);
		transform.Rotate(Vector3.forward, op.angle);

		pow = op.pow;
		targetTF = null;

		// Zero makes Update skip all steering for non-targeted bullets.
		targetedDurationTime = ( nonTargeted ) ? 0.0f : maxDurationTime;
        baseUpTime = 0.3f;
		
		if( GameControl.Instance.fsm.ActiveStateName.Equals("main") && nonTargeted == false && isBaseUpDir == true ) {
			targetTF = GameObject.Find("target").transform;
		}
	}

	public void Destruction(Vector3 targetPos) {
        if (destructPtcPrefab != null) {
            Transform tf = PoolManagerUtility.Spawn("fx", destructPtcPrefab, null);
            tf.position = myTF.position;
            // The extra 180 degrees points the effect away from targetPos rather than toward it.
            tf.localEulerAngles = new Vector3(0f, 0f, myTF.AngleToPoint2D(targetPos) + 180f);
        }
		PoolManagerUtility.Despawn( string.Empty, transform, false );
	}

	void Update () {
		if( !nonTargeted && targetedDurationTime > 0.0f ) {
			targetedDurationTime -= Time.deltaTime;
			
			if( targetTF && targetTF.gameObject.activeSelf ) {
                if (isBaseUpDir == true && baseUpTime > 0.0f) {
                    baseUpTime -= Time.deltaTime;
                    myTF.rotation = Quaternion.Slerp(myTF.rotation, Quaternion.identity, Time.deltaTime * rotSpeed);
                }
                else {
                    Vector3 dir = (targetTF.position - myTF.position).normalized;
                    // Vector3.Angle is unsigned (0 to 180), so a target on the right flips it to
                    // 360 - angle; a target straight to the right gives 90, then 270, which turns
                    // local up toward +X.
                    float angle = Vector3.Angle(Vector3.up, dir);
                    if (targetTF.position.x > myTF.position.x) {
                        angle = 360.0f - angle;
                    }
                    Quaternion qua = Quaternion.identity;
                    qua.eulerAngles = new Vector3(0.0f, 0.0f, angle);
                    myTF.rotation = Quaternion.Slerp(myTF.rotation, qua, Time.deltaTime * rotSpeed);
                }
			}
			else {
                // With no live target, the nearest enemy is looked up again every frame until one
                // is found or the steering time ends.
                targetTF = (EnemyControl.Instance == null) ? null : EnemyControl.Instance.FindNearEnemy(myTF.position);
				if( targetTF == null && isBaseUpDir == true ) {
					myTF.rotation = Quaternion.Slerp(myTF.rotation, Quaternion.identity, Time.deltaTime * rotSpeed );
				}
			}
		}

		// Movement always runs, along whatever facing the steering left.
		myTF.Translate( Vector3.up * speed * Time.deltaTime );
	}
}

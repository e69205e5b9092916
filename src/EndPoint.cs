/*
 * Positions the far end of the laser in its parent's local space. Normally it sits straight ahead
 * at a distance that hit reports shorten and reset. In power mode it shifts left or right with the
 * plane's tilt and locks onto the nearest boss. It then follows that boss each frame until power
 * mode ends or no boss is found.
 */
using UnityEngine;
using DG.Tweening;

public class EndPoint : MonoBehaviour {
	private Transform target;

    private GameObject planeObject;

	public TiltManager tm;
	
	public float maxY;
    public float angle;
	
	private Transform myTF;
	
	private float left;
    private float right;
	
	private float currentY;
	private bool powerMode;

	void Start () {
		myTF = GetComponent<Transform>();
	
        // With maxY 10 and angle 30, left is 10 cos 120 degrees = -5 and right is 10 cos 60
        // degrees = 5.
        left = maxY * Mathf.Cos((90 + angle) * Mathf.Deg2Rad);
        right = maxY * Mathf.Cos((90 - angle) * Mathf.Deg2Rad);

		currentY = maxY;
        
	}

    void OnEnable()
    {
        planeObject = GameObject.FindGameObjectWithTag("Player");
        
        if (planeObject)
            tm = planeObject.GetComponent<PlaneManager>().mainPlanes.GetComponent<TiltManager>();
    }
	
	void Update ()
    {
        if (target)
        {
            myTF.position = target.position;
            // Local z is zeroed so the end point stays in the parent's plane while it follows the
            // boss.
            myTF.localPosition = new Vector3(myTF.localPosition.x, myTF.localPosition.y, 0);

            target = DataClass.Instance.gameData.PowerMode == 1 ? EnemyControl.Instance == null ? null : EnemyControl.Instance.FindNearBoss(planeObject.transform.position): null;
        }
        else
        {
            Vector3 pos = Vector3.zero;
            pos.y = currentY;

            if (DataClass.Instance.gameData.PowerMode == 1)
            {
                // If the player object gave no TiltManager, the weapon camera's TiltManager is
                // used instead.
                if (tm == null)
                {
                    GameObject weaponCam = GameObject.FindGameObjectWithTag("SubCamera");
                    if (weaponCam)
                    tm = weaponCam.GetComponent<WeaponCameraManager>().GetTiltManager();
                }
                if(tm.currentDir == PlaneDir.left)
                    pos.x = left;
                else if(tm.currentDir == PlaneDir.right)
                    pos.x = right;

                target = EnemyControl.Instance == null ? null : EnemyControl.Instance.FindNearBoss(planeObject.transform.position);
            }
            myTF.localPosition = pos;
        }
    }

	public void SetHit(float dis)
	{
		// A zero or negative distance, as sent by LaserHitEnd, restores the full length.
		if(dis > 0)
			currentY = dis;
		else
            currentY = maxY;
	}
}

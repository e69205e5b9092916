/*
 * Moves this object each frame toward a point set by the targetEnd height and its id. Ids 2 and 3
 * sit one third and two thirds of the way from targetStart to targetEnd in x. Id 1 in power mode
 * leans left or right to follow the tilt direction from a TiltManager, which is taken from the
 * player or the sub camera. The motion is smoothed with Lerp.
 */
using UnityEngine;

public class PosPosition : MonoBehaviour
{
	public int id;

	public float minY;

	public Transform targetBase;

	public Transform targetStart;

	public Transform targetEnd;

	public TiltManager tm;

	private Transform tf;

	public float angle;

	private float left;

	private float right;

	private void Start()
	{
		tf = GetComponent<Transform>();
		// The angles are turned into radians once here, so changes to angle after Start have no
		// effect.
		left = (90f + angle) * Mathf.Deg2Rad;
		right = (90f - angle) * Mathf.Deg2Rad;
	}

	private void OnEnable()
	{
		// Only id 1 uses the tilt direction, so only it looks up the player's TiltManager.
		if (id == 1)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player)
			{
				tm = player.GetComponent<PlaneManager>().mainPlanes.GetComponent<TiltManager>();
			}
		}
	}

	private void Update()
	{
		Vector3 localPosition = tf.localPosition;
		float height = targetEnd.localPosition.y;
		// Scales the height by (id + 1) / 5. With targetEnd y = 10, id 1 gives 4 and id 4 gives
		// the full 10.
		height *= (id + 1) / 5f;
		if (DataClass.Instance.gameData.PowerMode == 1 && height < minY)
		{
			height = minY;
		}
		localPosition.y = height;
		float offset = 0f;
		switch (id)
		{
		case 3:
			offset = (targetEnd.localPosition.x - targetStart.localPosition.x) * 2f / 3f;
			localPosition.x = targetStart.localPosition.x + offset;
			break;
		case 2:
			offset = (targetEnd.localPosition.x - targetStart.localPosition.x) / 3f;
			localPosition.x = targetStart.localPosition.x + offset;
			break;
		// With angle 30 and height 4, tilting left gives x = 4 * cos(120°) = -2 and tilting right
		// gives +2. When there is no tilt, or outside power mode, x is 0.
		case 1:
			if (DataClass.Instance.gameData.PowerMode == 1)
			{
				if (tm == null)
				{
					// Used when no player TiltManager was found in OnEnable.
					GameObject subCamera = GameObject.FindGameObjectWithTag("SubCamera");
					if (subCamera)
					{
						tm = subCamera.GetComponent<WeaponCameraManager>().GetTiltManager();
					}
				}
				if (tm.currentDir == PlaneDir.left)
				{
					localPosition.x = height * Mathf.Cos(left);
				}
				else if (tm.currentDir == PlaneDir.right)
				{
					localPosition.x = height * Mathf.Cos(right);
				}
				else
				{
					localPosition.x = 0f;
				}
			}
			else
			{
				localPosition.x = 0f;
			}
			break;
		}
		// Moves about deltaTime * 10 of the remaining distance each frame, about 17% at 60 fps,
		// instead of snapping to the point.
		tf.localPosition = Vector3.Lerp(tf.localPosition, localPosition, Time.deltaTime * 10f);
	}
}

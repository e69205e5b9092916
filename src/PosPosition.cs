using System;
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
		left = (90f + angle) * ((float)Math.PI / 180f);
		right = (90f - angle) * ((float)Math.PI / 180f);
	}

	private void OnEnable()
	{
		if (id == 1)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
			if ((bool)gameObject)
			{
				tm = gameObject.GetComponent<PlaneManager>().mainPlanes.GetComponent<TiltManager>();
			}
		}
	}

	private void Update()
	{
		Vector3 localPosition = tf.localPosition;
		float num = targetEnd.localPosition.y;
		num *= (float)(id + 1) / 5f;
		if (DataClass.Instance.gameData.PowerMode == 1 && num < minY)
		{
			num = minY;
		}
		localPosition.y = num;
		float num2 = 0f;
		switch (id)
		{
		case 3:
			num2 = (targetEnd.localPosition.x - targetStart.localPosition.x) * 2f / 3f;
			localPosition.x = targetStart.localPosition.x + num2;
			break;
		case 2:
			num2 = (targetEnd.localPosition.x - targetStart.localPosition.x) / 3f;
			localPosition.x = targetStart.localPosition.x + num2;
			break;
		case 1:
			if (DataClass.Instance.gameData.PowerMode == 1)
			{
				if (tm == null)
				{
					GameObject gameObject = GameObject.FindGameObjectWithTag("SubCamera");
					if ((bool)gameObject)
					{
						tm = gameObject.GetComponent<WeaponCameraManager>().GetTiltManager();
					}
				}
				if (tm.currentDir == PlaneDir.left)
				{
					float x = num * Mathf.Cos(left);
					localPosition.x = x;
				}
				else if (tm.currentDir == PlaneDir.right)
				{
					float x2 = num * Mathf.Cos(right);
					localPosition.x = x2;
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
		tf.localPosition = Vector3.Lerp(tf.localPosition, localPosition, Time.deltaTime * 10f);
	}
}

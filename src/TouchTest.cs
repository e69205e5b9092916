/*
 * Touch test that moves the first two objects in obj to the world points under the first two
 * touches, by touch index, and prints their finger ids and positions on screen.
 */
using UnityEngine;

public class TouchTest : MonoBehaviour
{
	private int touchID1;

	private int touchID2;

	private Vector3 dragPos1;

	private Vector3 dragPos2;

	public Transform[] obj;

	private Rect rect;

	private void Update()
	{
		if (Input.touchCount <= 0)
		{
			return;
		}
		// Only touch indexes 0 and 1 are used, so obj needs at least two entries. Later touches
		// are ignored.
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			// Began, Moved and Ended all update the same way. Stationary and Canceled touches
			// leave the stored values unchanged.
			switch (touch.phase)
			{
			case TouchPhase.Began:
				if (i == 0)
				{
					touchID1 = touch.fingerId;
					// The Vector2 touch position is widened with z = 0 before the conversion, and
					// the object's z is then fixed at -1.
					dragPos1 = Camera.main.ScreenToWorldPoint(touch.position);
					obj[i].position = new Vector3(dragPos1.x, dragPos1.y, -1f);
				}
				else if (i == 1)
				{
					touchID2 = touch.fingerId;
					dragPos2 = Camera.main.ScreenToWorldPoint(touch.position);
					obj[i].position = new Vector3(dragPos2.x, dragPos2.y, -1f);
				}
				break;
			case TouchPhase.Moved:
				if (i == 0)
				{
					touchID1 = touch.fingerId;
					dragPos1 = Camera.main.ScreenToWorldPoint(touch.position);
					obj[i].position = new Vector3(dragPos1.x, dragPos1.y, -1f);
				}
				else if (i == 1)
				{
					touchID2 = touch.fingerId;
					dragPos2 = Camera.main.ScreenToWorldPoint(touch.position);
					obj[i].position = new Vector3(dragPos2.x, dragPos2.y, -1f);
				}
				break;
			case TouchPhase.Ended:
				if (i == 0)
				{
					touchID1 = touch.fingerId;
					dragPos1 = Camera.main.ScreenToWorldPoint(touch.position);
					obj[i].position = new Vector3(dragPos1.x, dragPos1.y, -1f);
				}
				else if (i == 1)
				{
					touchID2 = touch.fingerId;
					dragPos2 = Camera.main.ScreenToWorldPoint(touch.position);
					obj[i].position = new Vector3(dragPos2.x, dragPos2.y, -1f);
				}
				break;
			}
		}
	}

	private void OnGUI()
	{
		GUI.skin.label.fontSize = 35;
		rect.x = 20f;
		rect.y = Screen.height / 10;
		rect.width = Screen.width * 0.3f;
		rect.height = Screen.height * 0.1f * 2f / 3f;
		// Shows the last stored id and world point for each slot. They stay on screen after the
		// fingers lift.
		GUI.Label(rect, touchID1 + " = " + dragPos1.x + "," + dragPos1.y + "," + dragPos1.z);
		rect.y += rect.height + 10f;
		GUI.Label(rect, touchID2 + " = " + dragPos2.x + "," + dragPos2.y + "," + dragPos2.z);
	}
}

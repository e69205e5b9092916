/*
 * Each frame, rotates this object 180 degrees about flipAxis, relative to its rotation captured in
 * Awake, while its position on testAxis lies past offset, and restores that rotation otherwise.
 * isGreater picks the side: true flips above offset, false flips below it.
 */
using UnityEngine;

public class DCFlipObject : MonoBehaviour {
	public enum VectorAxis {X, Y, Z};
	public VectorAxis flipAxis;
	public VectorAxis testAxis;
	public float offset;
	public bool isGreater;

	private Transform myTransform;
	private Vector3 originalRot;

	void Awake () {
		myTransform = transform;
		originalRot = transform.eulerAngles;
	}

	void Update () {
		// Comparisons are strict, so a position exactly at offset never flips; e.g. testAxis X,
		// offset 0, isGreater true: x of 2 flips, x of 0 does not.
		bool isFlip = false;

		switch(testAxis) {
		case VectorAxis.X:
			if(myTransform.position.x > offset && isGreater) {
				isFlip = true;
			} else if(myTransform.position.x < offset && !isGreater) {
				isFlip = true;
			}
			break;
		case VectorAxis.Y:
			if(myTransform.position.y > offset && isGreater) {
				isFlip = true;
			} else if(myTransform.position.y < offset && !isGreater) {
				isFlip = true;
			}
			break;
		case VectorAxis.Z:
			if(myTransform.position.z > offset && isGreater) {
				isFlip = true;
			} else if(myTransform.position.z < offset && !isGreater) {
				isFlip = true;
			}
			break;
		}

		if(isFlip) {
			switch(flipAxis) {
			case VectorAxis.X:
				transform.eulerAngles = originalRot + new Vector3(180,0,0);
				break;
			case VectorAxis.Y:
				transform.eulerAngles = originalRot + new Vector3(0,180,0);
				break;
			case VectorAxis.Z:
				transform.eulerAngles = originalRot + new Vector3(0,0,180);
				break;
			}
		} else {
			transform.eulerAngles = originalRot;
		}
	}
}

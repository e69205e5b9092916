/*
 * Shows an integer with one mesh slot per decimal digit, left to right, and hides the slots past
 * the digit count; e.g. 305 on four slots shows meshes 3, 0 and 5 and hides the fourth.
 */
using UnityEngine;

public class DCMeshNumberArray : MonoBehaviour {
	public Mesh[] numberMeshs;
	public MeshFilter[] numberObject;

	public void DisplayNumber(int num) {
		string digits = num.ToString();

		for(int i=0; i<numberObject.Length; i++) {
			if(i >= digits.Length) {
				numberObject[i].gameObject.SetActive(false);
			} else {
				numberObject[i].gameObject.SetActive(true);
				int digit = int.Parse(digits.Substring(i,1));
				numberObject[i].mesh = numberMeshs[digit];
			}
		}
	}
}

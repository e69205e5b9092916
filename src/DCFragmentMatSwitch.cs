/*
 * Swaps the material on every direct child renderer of an anchor transform, either to one
 * replaceMat entry or back to a single remembered default.
 */
using UnityEngine;

public class DCFragmentMatSwitch : MonoBehaviour
{
	public Material[] replaceMat;
	public Transform matAnchor;
	
	private Material defaultMat;

	void
	Awake()
	{
		if (matAnchor == null)
		{
			matAnchor = transform;
		}

		foreach (Transform t in matAnchor)
		{
			// Only the first child's material is kept, and SetToDefaultMat later gives that one
			// material to every child.
			defaultMat = t.GetComponent<Renderer>().material;
			break;
		}
	}

	
	public void 
	SetToDefaultMat()
	{
		foreach (Transform t in matAnchor)
		{
			t.GetComponent<Renderer>().material = defaultMat;
		}
	}

	public void 
	ReplaceMat(int num)
	{
		foreach (Transform t in matAnchor)
		{
			t.GetComponent<Renderer>().material = replaceMat[num];
		}
	}

}

/*
 * Switches each renderer between its Awake material and its changeMat entry. After
 * MatChangeAnimStart, frames where the curve is at or above 1 show changeMat and other frames show
 * the defaults, until duration has passed.
 */
using UnityEngine;

public class DCMatChangeAnimation : MonoBehaviour {
	
	public Renderer[] renderObject;
	public AnimationCurve animatCurve;

	public Material[] changeMat;
	private Material[] defaultMat;

	public float duration;

	private float startTime;

	private bool isStart;
	// Use this for initialization
	void Awake () {
		// defaultMat is index-matched to renderObject, and changeMat needs at least as many
		// entries.
		defaultMat = new Material[renderObject.Length];
		
		for (int i = 0; i < renderObject.Length; i++)
		{
			defaultMat[i] = renderObject[i].material;
		}		
	}

	void OnEnable() {
		DefaultMat();
	}

	public
	void 
	MatChangeAnimStart()
	{
		startTime = Time.time;
		isStart = true;
	}
	
	private void DefaultMat()
	{
		for (int i = 0;i < renderObject.Length; i++)
		{
			renderObject[i].material = defaultMat[i];
		}
	}

	void Update () {

		if (!isStart)
			return;

		float elapsed = Time.time - startTime;

		// After duration the defaults are restored and playback stops.
		if(elapsed > duration)
		{
			DefaultMat();
			isStart = false;
			return;
		}

		if (animatCurve.Evaluate(elapsed) >= 1)
		{
			for (int i = 0;i < renderObject.Length; i++)
			{
				renderObject[i].material = changeMat[i];
			}

			
		}
		else
		{
			DefaultMat();
			
		}
	}
}

/*
 * Draws an S-shaped line through a LineRenderer from scene transforms, rebuilt every frame. The
 * first transform is skipped. From the rest, it takes a start point, the centre of an arc swept
 * from 180 down to 0 degrees, and the centre of an arc swept from 180 up to 450 degrees. The
 * fourth remaining point only sets the second arc's radius.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleTest : MonoBehaviour {
	public Transform[] obj;
	
	public float smoothLine;   
	
	private Vector3[] arc;
	
	private LineRenderer lineRenderer;
	
	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
		// One slot fewer than obj because obj[0] is not copied. MakeSmoothCircle reads indices 0
		// to 3, so obj needs five or more entries.
		arc = new Vector3[obj.Length-1];
	}
	
	void Update () {
		for(int i = 1; i < obj.Length; i++){
			arc[i-1] = obj[i].position;
		}
		
		Vector3[] vectorPosition = MakeSmoothCircle(arc, smoothLine);
		lineRenderer.SetVertexCount(vectorPosition.Length);
		for(int i = 0 ; i < vectorPosition.Length ; i++)
		{
			lineRenderer.SetPosition(i, vectorPosition[i]);
			
		}
	}
	Vector3[] MakeSmoothCircle(Vector3[] arrayToCurve, float smoothness) {
		List<Vector3> points;
		int nbPoints = 0;
		int nbOutPoints = 0;
		
		if (smoothness < 1.0f) smoothness = 1.0f;

		nbPoints = arrayToCurve.Length;
		points = new List<Vector3>();
		
		points.Add(arrayToCurve[0]);//加入起點
		
		int step = 0;
		float radius = Vector3.Distance(arrayToCurve[0] , arrayToCurve[1]);
		while(true)
		{
			step++;
			// step * 90 is integer math before the float division. With smoothness 2 the angles
			// run 135, 90, 45, 0. The loop stops at the first angle at or below 0, which lands
			// below 0 when the step does not divide 180 evenly.
			float degree = 180 - step * 90 / smoothness;
			points.Add(CircleEquation(arrayToCurve [ 1 ] , radius  , degree));
			if(degree <= 0)
			break;
		}
		
		step = 0;
		radius = Vector3.Distance(arrayToCurve[2] , arrayToCurve[3]);
		while(true)
		{
			step++;
			float degree = 180 + step * 90 / smoothness;
			points.Add(CircleEquation(arrayToCurve [ 2 ] , radius  , degree));
			if(degree >= 450)
			break;
		}
		return points.ToArray();
	}
	
	Vector3 CircleEquation(Vector3 pos ,float length , float degree)
	{
		Vector3 temp = Vector3.zero;
		float d =  degree * Mathf.Deg2Rad;
		// Only x and y are set, so every point lies at z = 0 whatever the centre's z is.
		temp.x = pos.x + length * Mathf.Cos(d);
		temp.y = pos.y + length * Mathf.Sin(d);
		return temp;
	}
}

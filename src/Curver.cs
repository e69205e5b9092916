/*
 * Drives the player's laser beam. Each frame it snaps to a target transform, bends a smoothed
 * Bezier curve through its control transforms, feeds the curve to a LineRenderer and lines it with
 * trigger colliders sized by the laser width. Init must run first, because Update does nothing
 * until Init has stored its own transform and the target. Hit callbacks shorten the beam by moving
 * an EndPoint control point. Power mode, width and pause calls swap the material, the sound and
 * the sizes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Curver : MonoBehaviour {

    public LaserPointer[] laserPointer;

	public Transform[] obj;

	public float smoothLine;
	public float laserWidth;

	public Material[] materials;

	private Transform myTF;
	private Transform targetTF;
	private EndPoint ep;

	LineRenderer lineRenderer;

	private Material mat;

	Vector3[] arc;
	private List<BoxCollider2D> colliderObj;
	public float length;

    private AudioSource audio;

    public Transform bossTf;

    void Awake()
    {
        audio = GetComponent<AudioSource>();
    }

	public void Init(Transform tf)
	{
		if (lineRenderer == null)
			lineRenderer = GetComponent<LineRenderer>();

		myTF = GetComponent<Transform> ();
		targetTF = tf;
		lineRenderer.sharedMaterial = materials [0];
		mat = lineRenderer.sharedMaterial;

		// The sixth control transform must carry the EndPoint that receives hit distances, so obj
		// needs at least six entries.
		ep =  obj[5].GetComponent<EndPoint> ();

		arc = new Vector3[obj.Length];
		colliderObj = new List<BoxCollider2D>();

		// A zero width hides the beam; SetLaserWidth applies the same rule later.
		lineRenderer.enabled = laserWidth == 0 ? false : true;
        
	}

    private void OnEnable()
    {
        audio.clip = AudioProvider.Instance.GetAudioClip("player_laser");
        // The laser clip is assigned on every enable, but it is stopped when effects are muted or
        // the state machine is in the main state.
        if (SettingData.Instance.effectVolume == 0f || GameControl.Instance.fsm.ActiveStateName.Equals("main"))
            audio.Stop();


        GameControl.OnPause.OnAction += Pause;
    }

    private void OnDisable()
    {
        GameControl.OnPause.OnAction -= Pause;
    }


	void Update () {

		if (myTF == null || targetTF == null)
			return;

		myTF.position = targetTF.position;
		myTF.rotation = targetTF.rotation;
		// The offset is in the target's local space, 0.3 along y and 0.5 along z.
		myTF.Translate (0, 0.3f, 0.5f, Space.Self);


		for(int i = 0; i < obj.Length; i++){
			arc[i] = obj[i].position;
		}

		Vector3[] vectorPosition =  MakeSmoothCurve(arc, smoothLine);

		lineRenderer.SetVertexCount(vectorPosition.Length);
		for(int i = 0 ; i < vectorPosition.Length ; i++)
		{
			lineRenderer.SetPosition(i, vectorPosition[i]);
		}


		if (laserWidth > 0) {

			// length is reset and rebuilt from segment lengths only when the laser has width. At
			// zero width it keeps its last value for the texture scale below.
			length = 0;

			for(int i = 1; i < vectorPosition.Length; i++){
				// There is one collider per curve segment, so a curve of N points uses N-1
				// colliders.
				addColliderToLine (i-1,vectorPosition [i - 1],vectorPosition [i]);
			}

		
		}

        if (mat != null)
        {
            // Tiling grows with the total beam length. For example, a length of 10 gives a
            // horizontal scale of 1.3.
            mat.SetTextureScale("_MainTex", new Vector2(length * 0.13f, 1)); //텍스쳐 자체의 scale 을 말하는거같음
            // -8 * Time.time % 1 stays within (-1, 0], scrolling the texture eight repeats per
            // second. Because this is the shared material, the change reaches every renderer using
            // it.
            mat.SetTextureOffset("_MainTex", new Vector2(-8 * Time.time % 1f, 0));
        }
       
		

	}

    void Pause(bool pause)
    {
        
        // Audio is only stopped or resumed when effect volume is above zero.
        if (pause)
        {
            if (SettingData.Instance.effectVolume > 0f)
                audio.Stop();
        }
        else
            if (SettingData.Instance.effectVolume > 0f)
                audio.Play();
    }

	public void SetLaserWidth (float width){

		if (lineRenderer == null)
			lineRenderer = GetComponent<LineRenderer>();
		
		this.laserWidth = width;


		// The drawn line is 2.5 times the laser width, while colliders use the unscaled width.
		// laserPointer needs two entries.
		float lineWidth = width * 2.5f;
		lineRenderer.enabled = laserWidth == 0 ? false : true;

		lineRenderer.SetWidth (lineWidth, lineWidth);

        laserPointer[0].SetPointerSize(width);
        laserPointer[1].SetPointerSize(width);

		// colliderObj is null until Init, so a width set earlier only affects the renderer and the
		// pointers.
		if (colliderObj != null) {
			for(int i = 0; i < colliderObj.Count; i++){
					colliderObj[i].enabled = laserWidth == 0 ? false : true;
			}
		}
	}


	void addColliderToLine (int index ,Vector3 startPos,Vector3 endPos)
	{
		BoxCollider2D box;
		if (colliderObj.Count > index) {
			box = colliderObj[index];
		} else {
			box = new GameObject("Collider_" + index).AddComponent<BoxCollider2D> ();
			box.isTrigger = true;
			box.tag = "laser";
			box.gameObject.layer = LayerMask.NameToLayer ("pBullet");
			colliderObj.Add(box);
		}


		// Parenting groups the colliders under the beam's object; position and rotation are still
		// set in world space below.
		box.transform.parent = lineRenderer.transform;


		float distance = Vector3.Distance (startPos, endPos);
        
		length += distance; 

		// The width across the segment is laserWidth, not the 2.5x line width.
		box.size = new Vector3 (distance, laserWidth, 1);

		box.transform.position = (startPos + endPos) / 2;
		

		float degree = 90;

		// Vertical segments keep 90 degrees. Otherwise the angle is atan(|dy|/|dx|), negated for
		// down-right or up-left segments, so it falls within -90..90. From (0,0) to (1,1) gives 45.
		if (startPos.x - endPos.x != 0) {
			degree = startPos.x - endPos.x == 0 ? 0 : Mathf.Abs( startPos.y - endPos.y) / Mathf.Abs(startPos.x - endPos.x);
			if (startPos.y < endPos.y && startPos.x > endPos.x || endPos.y < startPos.y && endPos.x > startPos.x) {
				degree *= -1;
			}
			degree = Mathf.Rad2Deg * Mathf.Atan(degree);
		}
		
		
		box.transform.rotation= Quaternion.Euler (0, 0, degree);
	}
	public void SetPowerOn(bool on) {
		if (on) {
            // Material 1 with the plasma sound is used in power mode; material 0 with the laser
            // sound otherwise. The sound restarts only when effects are audible and the state is
            // not main.
            lineRenderer.sharedMaterial = materials[1];
            
            if (SettingData.Instance.effectVolume > 0f && !GameControl.Instance.fsm.ActiveStateName.Equals ("main"))
            {
                audio.Stop();
                audio.clip = AudioProvider.Instance.GetAudioClip("player_plasma");
                audio.Play();
            }
		}
		else {
			lineRenderer.sharedMaterial = materials [0];
            if (SettingData.Instance.effectVolume > 0f && !GameControl.Instance.fsm.ActiveStateName.Equals ("main"))
            {
                audio.Stop();
                audio.clip = AudioProvider.Instance.GetAudioClip("player_laser");
                audio.Play();
		    }
		}
		// mat must follow the swap so that Update's texture scrolling acts on the material now
		// shown.
		mat = lineRenderer.sharedMaterial;
	}

	public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness) {
		List<Vector3> points;
		int nbPoints = 0;
		int nbOutPoints = 0;
		
		if (smoothness < 1.0f) smoothness = 1.0f;
		
		nbPoints = arrayToCurve.Length;
		// For example, 6 control points and smoothness 3 give nbOutPoints 17, so 18 points are
		// sampled at t = 0, 1/17, ..., 1.
		nbOutPoints = nbPoints * Mathf.RoundToInt(smoothness) - 1;
		points = new List<Vector3>(nbOutPoints);
		float interpolate = 0;
		
		for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < nbOutPoints + 1; pointInTimeOnCurve++) {
			interpolate = Mathf.InverseLerp(0,nbOutPoints,pointInTimeOnCurve);
			
			// A fresh copy is needed for each sample because the de Casteljau loops overwrite
			// entries in place. Afterwards pointList[0] holds the Bezier point for t.
			List<Vector3> pointList = new List<Vector3>(arrayToCurve);
			
			for (int j = nbPoints -1; j > 0; j--) {
				for (int i = 0; i < j; i++) {
					pointList[i] = (1-interpolate) * pointList[i] + interpolate * pointList[i+1];
				} 
			}
			
			points.Add(pointList[0]);
		}
		return points.ToArray();

		
	}

	public void LaserHit(Vector3 pos , bool boss = false)
	{
		if (boss) {
			float dis = Vector3.Distance (pos ,this.transform.position);
			// Only boss hits move the end point, pulled back 0.5 from the hit position.
			dis -= 0.5f;
			ep.SetHit(dis);
		}
			
	}

    public void LaserHit(Transform pos)
    {
        float dis = Vector3.Distance(pos.position, this.transform.position);


        // Keeps the nearest contact. A hit farther than the tracked bossTf uses bossTf's distance,
        // and a nearer one replaces bossTf. For example, with the tracked boss 4 away and a new
        // hit 6 away, SetHit gets 3.5.
        if (bossTf != null)
        {
            float bosDis = Vector3.Distance(bossTf.position, this.transform.position);
            if (dis > bosDis)
                dis = bosDis;
            else
                bossTf = pos;
        }
        else
            bossTf = pos;

        dis -= 0.5f;
        ep.SetHit(dis);

    }

    public void LaserHitEnd(Transform pos)
    {
        // Only the tracked transform leaving ends the hit; SetHit(0) restores EndPoint to full
        // length.
        if (bossTf == pos)
        {
            bossTf = null;
            ep.SetHit(0);
            Debug.Log("LaserHitEnd : " + pos.name);
        }
    }

    

}

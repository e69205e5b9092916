/*
 * Runs one boss laser drawn between two child points. Init places it relative to the firing
 * transform, spawns a pooled aim-point effect, fits a box collider along the beam, then hides beam
 * and collider. Update shows only the effect for one second, then enables beam and collider, keeps
 * both attached to the firing transform and shapes the width from two curves for two more seconds,
 * before returning the laser to the pool and calling the callback given to Init.
 */
using UnityEngine;
using System;

public class EnemyLaserManager : MonoBehaviour {
	
	public GameObject bulletFirePrefab;

	public LineRenderer lineRenderer;
	public BoxCollider2D colliderObj;
	public Transform[] pos;
	public float pow;

	public AnimationCurve laserWidthMultiAnim;
	public AnimationCurve laserWidthAnim;


	int state;
	float time;
	float nextTime;
	float maxTime;

	Transform tf;
	Transform target;
	Vector3 move;
	Transform dFx;
	Material mat;

	Action<EnemyLaserManager> recieve;

	void Awake() {
		// A shared material: the texture scrolling in UpdateMatAnim affects every renderer that
		// uses it.
		mat = lineRenderer.sharedMaterial;
	}

	public void Init(BossFire op, Transform transf, Action<EnemyLaserManager> _recieve) {
		tf = GetComponent<Transform>();
		target = transf;
		move = new Vector3( op.pos.x, op.pos.y, 0.0f );
		tf.Translate( move );
		tf.Rotate( Vector3.forward, op.angle );

		pow = op.pow;

		recieve = _recieve;

		// 이펙트----------------------
		GameObject laserPointPrefab = PrefabProvider.Instance.GetPrefabObject("ptc-laserPoint");
		dFx = PoolManagerUtility.Spawn("fx", laserPointPrefab, null);
		dFx.position = transf.position;
		dFx.rotation = transf.rotation;
		dFx.Translate( move );
		//---------------------------------

		lineRenderer.enabled = true;
		
		float width = 0.5f;
		lineRenderer.SetWidth(width, width);
		lineRenderer.SetPosition(0, pos[0].position);
		lineRenderer.SetPosition(1, pos[1].position);

		float dis = Vector3.Distance(pos[0].position, pos[1].position);
		
		// The collider spans the beam length, 0.5 wide, centered midway between the two points.
		colliderObj.size = new Vector2( dis, width );

		colliderObj.transform.position = (pos[0].position + pos[1].position) / 2.0f;
		

		// Default 90 degrees covers a vertical beam, where the slope would divide by zero.
		float angleZ = 90.0f;

		if( pos[0].position.x - pos[1].position.x != 0.0f ) {
			// Slope magnitude, negated when the line falls as x grows: points (0,0) and (1,1) give
			// 45 degrees, (0,0) and (1,-1) give -45.
			angleZ = Mathf.Abs(pos[0].position.y - pos[1].position.y) / Mathf.Abs(pos[0].position.x - pos[1].position.x);
			
			if( (pos[0].position.y<pos[1].position.y && pos[0].position.x>pos[1].position.x) || 
				pos[1].position.y<pos[0].position.y && pos[1].position.x>pos[0].position.x ) {
				
				angleZ *= -1.0f;
			}
				
			angleZ = Mathf.Rad2Deg*Mathf.Atan( angleZ );
		}
		
		colliderObj.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, angleZ );


		time = 0.0f;
		// Timeline: effect alone until 1 second, live beam until 3 seconds.
		nextTime = 1.0f;
		maxTime = nextTime + 2.0f;
		lineRenderer.enabled = false;
		colliderObj.enabled = false;
		
		state = 1; // emerge
	}

	void UpdateMatAnim() {
        // The offset cycles through one texture width eight times per second, wrapping into the
        // range -1 to 0.
        mat.SetTextureOffset("_MainTex", new Vector2(-8.0f * Time.time % 1, 0.0f));
	}
	
	void Update () {
		time += Time.deltaTime;
		
		switch( state ) {
		// 현출
		case 1 : 
			dFx.position = target.position;
			dFx.Translate( move );
			UpdateMatAnim();
			
			if( time > nextTime ) {
				lineRenderer.enabled = true;
				colliderObj.enabled = true;
				tf.position = target.position;
				tf.Translate( move );
				lineRenderer.SetPosition(0, pos[0].position);
				lineRenderer.SetPosition(1, pos[1].position);
				state = 2;
				
			}
			break;
		
		// 시간 경과
		case 2 :
			tf.position = target.position;
			tf.Translate( move );
			dFx.position = target.position;
			dFx.Translate( move );
			
			UpdateMatAnim();
			
			lineRenderer.SetPosition(0, pos[0].position);
			lineRenderer.SetPosition(1, pos[1].position);
			
			// t runs from 0 to 1 across the live window, and the width is the product of both
			// curves at t.
			float t = Mathf.InverseLerp( nextTime, maxTime, time );
			float m = laserWidthMultiAnim.Evaluate( t ) * laserWidthAnim.Evaluate( t );
			lineRenderer.SetWidth( m, m );
				
			if( time > maxTime ) {
				// State 0 matches no case, so Update does nothing more after despawning.
				state = 0; // deemerge
				PoolManagerUtility.Despawn( string.Empty, transform, false );
				recieve( this );
			}
			break;
		}
	}
	
	
	
	/// <summary>
	/// Stops and despawns without calling the callback.
	/// </summary>
	public void RemoveLaser() {
		state = 0;
		PoolManagerUtility.Despawn( string.Empty, transform, false );
	}
}

using UnityEngine;

public class BulletDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Player and enemy bullets that enter this trigger go back to the pool.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if( other.tag.Equals("bullet") || other.tag.Equals("ebullet") ) {
			PoolManagerUtility.Despawn( string.Empty, other.gameObject.transform, false );
		}
	}
}

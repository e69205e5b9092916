/*
 * Moves the camera each frame to a scaled copy of the player's x and y at z -10, so the view
 * drifts by a fraction of the player's movement, and plays two shake animations.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	public static CameraControl Instance;

	Transform tf;
	Transform planeTF;
	float moveRate;
	public bool isControll = true;
    public Animator camAnimator;


	void Awake () {
        isControll = true;
        Instance = this;
    }
	
	void Start () {
		tf = GetComponent<Transform>();
		planeTF = GameObject.FindGameObjectWithTag("Player").transform;
		moveRate = 0.16129032f;
	}
	
	void Update () {
		if( isControll == false ) {
			return;
		}
		tf.position = new Vector3( moveRate*planeTF.position.x, moveRate*planeTF.position.y, -10.0f );
	}
    /// <summary>
    /// 작은 쉐이크
    /// </summary>
    public void ShakeCam() {
        // Starting at normalized time 0 restarts the shake even while one is playing.
        camAnimator.Play("shake", 0, 0);
    }
    /// <summary>
    /// 큰 쉐이크
    /// </summary>
    public void ShakeBigCam() {
        camAnimator.Play("shakeBig", 0, 0);
    }
}

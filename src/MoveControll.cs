using UnityEngine;


public class MoveControll : MonoBehaviour {

    public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    float translationY = Input.GetAxis("Vertical") * speed;
        float translationX = Input.GetAxis("Horizontal") * speed;
        // Scaling by deltaTime makes speed units per second at any frame rate. The move is along
        // local axes.
        translationY *= Time.deltaTime;
        translationX *= Time.deltaTime;

        transform.Translate(translationX, translationY, 0);
        
	}
}

using UnityEngine;

public class LaserPointer : MonoBehaviour {
    public ParticleSystem[] ps;

	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void SetPointerSize(float size)
    {
        // ps needs two entries. Size 0 gives 1 for both; size 1 gives 4 and 4.5.
        ps[0].startSize = 1 + (size * 3);
        ps[1].startSize = 1 + (size * 3.5f);
    }
}

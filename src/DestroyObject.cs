using UnityEngine;


public class DestroyObject : MonoBehaviour {

    public float time;
    // Use this for initialization
    void Start()
    {
        // Removes the object time seconds after Start; 0 removes it after the current frame.
        Destroy(gameObject, time);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;

public class WaveAnimation : MonoBehaviour {
    public float speed;

    private Transform tf;

    void Start () {
        tf = GetComponent<Transform>();
    }

    void Update () {
        // speed is in degrees per second around local Y; the angle keeps growing with Time.time.
        float ang = Time.time * speed;
        Quaternion angle = Quaternion.identity;
        angle.eulerAngles = new Vector3(0.0f, ang, 0.0f);
        tf.localRotation = angle;
    }
}

/*
 * Spins the object about its local Y axis at speed degrees per second, setting the absolute angle
 * from elapsed time each frame.
 */
using UnityEngine;

public class WaveAnimation : MonoBehaviour {
    public float speed;

    private Transform tf;

    void Start () {
        tf = GetComponent<Transform>();
    }

    void Update () {
        float angle = Time.time * speed;
        Quaternion rotation = Quaternion.identity;
        rotation.eulerAngles = new Vector3(0.0f, angle, 0.0f);
        tf.localRotation = rotation;
    }
}

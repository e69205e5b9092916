/*
 * Moves each listed background transform down at speed units per second. Once one drops below y =
 * -15, it goes back to y = 15 with a random integer x from -15 to 14.
 */
using UnityEngine;

public class BackGroundMoveTest : MonoBehaviour
{
    public Transform[] bgImg;
    public float speed;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < bgImg.Length; i++)
        {
            bgImg[i].localPosition = new Vector3(bgImg[i].localPosition.x, bgImg[i].localPosition.y - Time.deltaTime * speed, bgImg[i].localPosition.z);
            if (bgImg[i].localPosition.y < -15)
            {
                bgImg[i].localPosition = new Vector3(UnityEngine.Random.Range(-15, 15), 15, bgImg[i].localPosition.z);
            }
        }

    }


}

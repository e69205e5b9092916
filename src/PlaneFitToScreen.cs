/*
 * Scales this object to cover the screen's aspect ratio, also while in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlaneFitToScreen : MonoBehaviour
{
    public Vector3 defaultScale;
    public float multiplier;
    Transform myTrans;

    public bool updateEveryFrame;

    float dRatio = 1;

    void Awake()
    {
        myTrans = transform;
        myTrans.localScale = defaultScale;

        if (defaultScale.x > 0)
        {
            dRatio = defaultScale.y / defaultScale.x;
        }
    }

    void OnEnable()
    {
        // With a zero default width, no scaling happens at all, including per-frame scaling.
        if (defaultScale.x == 0f)
        {
            return;
        }
        UpdateScale();
    }
    void Update()
    {
        if (updateEveryFrame == false || defaultScale.x == 0f)
        {
            return;
        }
        UpdateScale();
    }

    void UpdateScale()
    {
        float ratio = (float)Screen.height / Screen.width;

        if (ratio > 0)
        {
            // With defaultScale (10, 20, 1), dRatio 2 and multiplier 1, a screen ratio of 1.5
            // picks this branch and gives (13.3, 20, 0); a ratio of 2.5 gives (10, 25, 0) below.
            if (ratio < dRatio)
            {
                myTrans.localScale = new Vector3(defaultScale.y * multiplier / ratio, defaultScale.y * multiplier, 0f);
            }
            else if (ratio >= dRatio)
            {
                myTrans.localScale = new Vector3(defaultScale.x * multiplier, defaultScale.x * ratio * multiplier, 0f);
            }
        }
    }
}

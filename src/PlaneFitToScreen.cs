using UnityEngine;

/// <summary>
/// Runs in the editor too, so scale changes show without entering play mode.
/// </summary>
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
        this.myTrans = this.transform;
        this.myTrans.localScale = this.defaultScale;

        // With a zero x default, dRatio stays 1 and OnEnable and Update skip scaling.
        if (defaultScale.x > 0)
        {
            this.dRatio = this.defaultScale.y / this.defaultScale.x;
        }
    }

    void OnEnable()
    {
        if (defaultScale.x == 0f)
        {
            return;
        }
        UpdateScale();
    }
    void Update()
    {
        if (this.updateEveryFrame == false || this.defaultScale.x == 0f)
        {
            return;
        }
        UpdateScale();
    }

    void UpdateScale()
    {
        float ratio = (float)Screen.height / Screen.width;

        // Screens taller than dRatio keep the x scale and stretch y; wider screens keep the y
        // scale and widen x, so the plane always covers the screen.
        if (ratio > 0)
        {
            if (ratio < this.dRatio)
            {
                this.myTrans.localScale = new Vector3(this.defaultScale.y * this.multiplier / ratio, this.defaultScale.y * this.multiplier, 0f);
            }
            else if (ratio >= this.dRatio)
            {
                this.myTrans.localScale = new Vector3(this.defaultScale.x * this.multiplier, this.defaultScale.x * ratio * this.multiplier, 0f);
            }
        }
    }
}

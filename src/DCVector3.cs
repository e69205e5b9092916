/*
 * Holds a Vector3's three components in plain float fields of a [System.Serializable] struct, and
 * converts to and from Vector3 through the constructor and the Val property.
 */
using UnityEngine;

[System.Serializable]
public struct DCVector3
{
    public float x;
    public float y;
    public float z;

    public DCVector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public DCVector3(Vector3 v)
    {
        x = v.x;
        y = v.y;
        z = v.z;
    }

    public Vector3 Val
    {
        get
        {
            return new Vector3(x, y, z);
        }

        set
        {
            x = value.x;
            y = value.y;
            z = value.z;
        }
    }
}

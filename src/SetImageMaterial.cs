/*
 * Assigns one given material to every Image in the images array.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetImageMaterial : MonoBehaviour {

    public Image[] images;

    public void SetRenderMat( Material mat)
    {
      for ( int i = 0; i < images.Length; i ++ )
        images[i].material = mat;
    }
}

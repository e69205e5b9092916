/*
 * Returns its own transform to the "fx" pool when EndAnimation is called.
 */
using UnityEngine;

public class FXDestroyObject : MonoBehaviour {
        
    public void EndAnimation()
    {
        PoolManagerUtility.Despawn("fx" ,transform , false );
    }

}

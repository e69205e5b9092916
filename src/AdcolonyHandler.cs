using UnityEngine;

public class AdcolonyHandler : MonoBehaviour
{
    /// <summary>
    /// Holds only a static instance slot, which nothing assigns.
    /// </summary>
    public static AdcolonyHandler Instance;
}

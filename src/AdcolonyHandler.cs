using UnityEngine;

public class AdcolonyHandler : MonoBehaviour
{
    /// <summary>
    /// Holds only a static instance slot that no code shown here assigns.
    /// </summary>
    public static AdcolonyHandler Instance;
}

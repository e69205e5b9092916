using UnityEngine;

/// <summary>
/// The weapon panels' preview camera (tagged "SubCamera"): its own plane fires the chosen ship's
/// weapons at the levels the panel shows.
/// </summary>
public class WeaponCameraManager : MonoBehaviour {
	public PlaneManager plane;

	public TiltManager GetTiltManager() {
		return plane.mainPlanes.GetComponent<TiltManager>();
	}

	/// <summary>
	/// type 1 previews the owned primary level with no laser, type 2 the owned secondary level with
	/// the primary at 0.
	/// </summary>
	public void InitPlanes(int type) {
		UserData userData = DataClass.Instance.userData;
		plane.InitPlanes();
		plane.isFire = true;
		SetWeaponLv((type == 1) ? userData.buyPlaneData[userData.Lastship].Primaryweaponlv : 0,
		            (type == 2) ? userData.buyPlaneData[userData.Lastship].Secondlyweaponlv : 0);
	}

	public void SetWeaponLv(int primary, int secondary) {
		plane.SetWeaponLv(primary, secondary);
	}
}

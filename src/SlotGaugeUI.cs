using UnityEngine;

/// <summary>
/// Row of slot marks: the first Val of them are shown.
/// </summary>
public class SlotGaugeUI : MonoBehaviour {

	public GameObject[] slots;

	int val;

	public int Val {
		get {
			return val;
		}
		set {
			val = value;
			for (int i = 0; i < slots.Length; i++)
				slots[i].SetActive(i < val);
		}
	}
}

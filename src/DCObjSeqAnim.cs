/*
 * Selects one tab of a DCTabSelect from a curve of time since enable, mapping 0..1 across
 * tabLength.
 */
using UnityEngine;

public class DCObjSeqAnim : MonoBehaviour {
	
	public DCTabSelect objSeq;
	public AnimationCurve animCurve;
	
	private float startTime;

	private int oldTab = -1;

	private void OnEnable() {
		oldTab = -1;
		startTime =Time.time;
	}
	
	private void 
	Update() {
		float val = animCurve.Evaluate(Time.time - startTime);
		int tabIndex = Mathf.Clamp(Mathf.FloorToInt(val * objSeq.tabLength), 0, objSeq.tabLength - 1);
		// TabSelect runs only when the index changes; the -1 from OnEnable forces a selection on
		// the first frame.
		if (oldTab != tabIndex) {
			objSeq.TabSelect(tabIndex);
			oldTab = tabIndex;
		}
	}
}

/*
 * Serializable piecewise value: beforeValue below rangeStart, a linear blend from startValue to
 * endValue inside [rangeStart, rangeEnd), and afterValue from rangeEnd on.
 */
using UnityEngine;

[System.Serializable]
public class DCRangeValue {
	public int beforeValue;
	public int startValue;
	public int endValue;
	public int afterValue;
	public int rangeStart;
	public int rangeEnd;

	public DCRangeValue() {
		beforeValue = 100;
		startValue = 100;
		endValue = 100;
		afterValue = 100;
		rangeStart = 0;
		rangeEnd = 0;
	}

	public DCRangeValue(int b, int f, int t, int a, int s, int e) {
		beforeValue = b;
		startValue = f;
		endValue = t;
		afterValue = a;
		rangeStart = s;
		rangeEnd = e;
	}

	public int getCurrentValue(float rangeVal) {
		if(rangeVal < rangeStart) {
			return beforeValue;
		} else if(rangeVal >= rangeStart && rangeVal < rangeEnd) {
			// Example: range 0 to 10, start 100, end 200, rangeVal 5 gives t of 0.5 and a result
			// of 150; the int cast truncates any fraction.
			return (int)(Mathf.Lerp(startValue, endValue, (rangeEnd == rangeStart)? 0 : (rangeVal - rangeStart) / (rangeEnd - rangeStart)));
		} else {
			return afterValue;
		}
	}

	public float getCurrentRatio(float rangeVal) {
		if(rangeVal < rangeStart) {
			// The ratio forms divide by 100, so the default of 100 reads as 1.0.
			return ((float)beforeValue / 100);
		} else if(rangeVal >= rangeStart && rangeVal < rangeEnd) {
			return Mathf.Lerp(startValue, endValue, (rangeEnd == rangeStart)? 0 : (rangeVal - rangeStart) / (rangeEnd - rangeStart)) / 100;
		} else {
			return ((float)afterValue / 100);
		}
	}
}

/*
 * Serializable key/value pairs with static linear lookups over lists of pairs. The string-int
 * subclasses add null-list guards and return -1 or null when nothing is found.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class DCPair<T,U> {
	//Constructor
	public DCPair() {
	}
	public DCPair(T tVal, U uVal) {
		key = tVal;
		val = uVal;
	}
	/// <summary>
	/// Scans from the start and returns the first index whose key matches under the default
	/// comparer. For keys [a, b, b], item b gives 1, and item c gives -1.
	/// </summary>
	public static Int32 IndexOf(List<DCPair<T, U>> pairList, T item) {
		for(Int32 index = 0; index < pairList.Count; index++){
			if (EqualityComparer<T>.Default.Equals(pairList[index].key, item))
			{
				return index;
			}
		}
		return -1;
	}
	
	// Fields tagged with [System.Serializable]. These can be changed in the editor:
	public T key;
	public U val;
}

[System.Serializable]
public class DCStringIntPair : DCPair<string, Int32> {

	public DCStringIntPair(string tVal, Int32 uVal) {
		key = tVal;
		val = uVal;
	}
	//Returns -1 if pairList is null to prevent invalid references from the string containers.
	new public static Int32 IndexOf(List<DCStringIntPair> pairList, string item) {
		// A null list is treated as an empty list, so callers get -1 rather than an exception.
		if (pairList == null)
		{
			return -1;
		}
		
		for(Int32 index = 0; index < pairList.Count; index++){
			// String == compares contents, so two different string instances with the same text
			// still match.
			if(pairList[index].key == item){
				return index;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first match's val, or -1 when the key is missing or the list is null. A stored
	/// -1 therefore looks the same as a missing key.
	/// </summary>
	public new static Int32 GetValue(List<DCStringIntPair> pairList, string item) {
		if (pairList == null)
		{
			return -1;
		}

		for(Int32 index = 0; index < pairList.Count; index++){
			if(pairList[index].key == item){
				return pairList[index].val;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the stored pair itself, so changes to its val affect the list entry.
	/// </summary>
	public new static DCStringIntPair GetPair(List<DCStringIntPair> pairList, string item) {
		if (pairList == null)
		{
			return null;
		}
		
		for(Int32 index = 0; index < pairList.Count; index++){
			if(pairList[index].key == item){
				return pairList[index];
			}
		}
		return null;
	}
}

/// <summary>
/// Same lookups as DCStringIntPair, kept as a separate serializable type with its own IndexOf,
/// GetValue and GetPair.
/// </summary>
[System.Serializable]
public class DCStringOpsIntPair : DCPair<string, Int32> {

	public DCStringOpsIntPair(string tVal, Int32 uVal) {
		key = tVal;
		val = uVal;
	}

	new public static Int32 IndexOf(List<DCStringOpsIntPair> pairList, string item) {
		if(pairList == null) {
			return -1;
		}
		for(Int32 index = 0; index < pairList.Count; index++){
			if(pairList[index].key == item){
				return index;
			}
		}
		return -1;
	}
	
	public new static Int32 GetValue(List<DCStringOpsIntPair> pairList, string item) {
		if (pairList == null) {
			return -1;
		}
		for (Int32 index = 0; index < pairList.Count; index++) {
			if (pairList[index].key == item) {
				return pairList[index].val;
			}
		}
		return -1;
	}

	public new static DCStringOpsIntPair GetPair(List<DCStringOpsIntPair> pairList, string item) {
		if (pairList == null) {
			return null;
		}
		for (Int32 index = 0; index < pairList.Count; index++) {
			if (pairList[index].key == item) {
				return pairList[index];
			}
		}
		return null;
	}
}

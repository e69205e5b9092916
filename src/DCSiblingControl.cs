/*
 * Puts the object at a sibling index counted from the front, or from childCount when fromLast is
 * set. This happens immediately on enable, at the end of the enabling frame, or every frame.
 */
using UnityEngine;
using System.Collections;

public class DCSiblingControl : MonoBehaviour {
	
	public int siblingIndex;
	public bool fromLast;

	public bool everyFrame;
	public bool immediatly;

	void OnEnable()
	{
		if (immediatly)
		{
			if (fromLast)
			{
				// With 5 children and siblingIndex 1, this gives index 4, the last slot.
				transform.SetSiblingIndex(transform.parent.childCount - siblingIndex);
			}
			else
			{
				transform.SetSiblingIndex(siblingIndex);
			}
		}
		else if (!everyFrame)
		{
			StartCoroutine(SetSiblingIndex());
		}
	}

	IEnumerator SetSiblingIndex() 
	{
		yield return new WaitForEndOfFrame();
		if (fromLast)
		{
			transform.SetSiblingIndex(transform.parent.childCount - siblingIndex);
		}
		else
		{
			transform.SetSiblingIndex(siblingIndex);
		}
	}

	void Update()
	{
		if (everyFrame)
		{
			if (fromLast)
			{
				transform.SetSiblingIndex(transform.parent.childCount - siblingIndex);
			}
			else
			{
				transform.SetSiblingIndex(siblingIndex);
			}
		}
	}
}

/*
 * Init hands the price to costControl, then passes the other arguments unchanged to the base Init
 * overload.
 */
using UnityEngine;
using System;

/// <summary>
/// Dialogue that also shows a price.
/// </summary>
public class DialogueCost : Dialogue {

	/// <summary>
	/// Must be assigned before Init runs, because Init writes its Cost first.
	/// </summary>
	public DCCostControl costControl;

	public void Init(string title, Sprite icon, string message, string button0, string button1, DCCost cost,
	                 Action<int> onSelect, bool isOverlapped, string sound0, string sound1) {
		costControl.Cost = cost;
		Init(title, icon, message, button0, button1, onSelect, isOverlapped, sound0, sound1);
	}
}

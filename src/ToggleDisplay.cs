/*
 * Keeps a UI toggle and PlayerControl.isControll in sync both ways. Control changes update the
 * toggle, and toggle clicks write the flag back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleDisplay : MonoBehaviour
{
	private Toggle toggle;

	private void Start()
	{
		toggle = GetComponent<Toggle>();
		PlayerControl.Instance.OnControllChange.OnAction += ControllChange;
		toggle.onValueChanged.AddListener(ValueChanged);
	}

	private void Update()
	{
	}

	private void ControllChange(bool isValue)
	{
		// Setting isOn to a new value fires onValueChanged, which writes the same value back to
		// isControll.
		toggle.isOn = isValue;
	}

	private void ValueChanged(bool isValue)
	{
		PlayerControl.Instance.isControll = isValue;
	}
}

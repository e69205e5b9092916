// Stand-in for UnityEngine.UI: Text, Image, Button, Toggle, Slider as plain holders, with Unity's
// rules that the game relies on (fillAmount and slider value clamp; setting Toggle.isOn to a new
// value invokes onValueChanged; Button.onClick invokes its listeners).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14, resizeTextMaxSize = 40;
		public float lineSpacing = 1f;
		public bool resizeTextForBestFit;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public bool preserveAspect;
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		/// <summary>Sizes the RectTransform to the sprite's rect in pixels.</summary>
		public void SetNativeSize()
		{
			if (sprite != null && transform is RectTransform rt) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		public float minValue = 0f, maxValue = 1f;
		[SerializeField] float m_Value;
		public float value
		{
			get => m_Value;
			set => m_Value = Mathf.Clamp(value, minValue, maxValue);
		}
	}
}

/*
 * Shows a gauge value as the Image's local scale on the axes flagged x, y and z, leaving unflagged
 * axes at 1. The first Val set after enabling applies at once, and later sets ease in through
 * Update and restart effectObject. currentVal holds the shown value, so Update can stop once it
 * reaches val.
 */
using UnityEngine;

/// <summary>
/// UI用ゲージのLerpを行うスクリプト
/// 初回の値はすぐ埋めて、その後はスムーズに変化する。 (isStartedが)
/// </summary>
public class DCGaugeLerpScaleAnim : MonoBehaviour
{
	public UnityEngine.UI.Image gaugeImage;

	public float speed = 0.5f;

	public float val;

	/// <summary>
	/// Value the scale currently shows; val is the target it eases toward.
	/// </summary>
	private float currentVal;

	public bool x;
	public bool y;
	public bool z;

	public GameObject effectObject;

	private bool isStarted = false;

	void
	Awake()
	{
		if (gaugeImage == null)
		{
			gaugeImage = GetComponent<UnityEngine.UI.Image>();
		}

	}

	void
	OnEnable()
	{
		if (effectObject != null)
			effectObject.SetActive(false);
	}

	void
	OnDisable()
	{
		isStarted = false;
	}

	public float Val
	{
		get
		{
			return val;
		}
		set
		{
			val = value;
			if (!isStarted)
			{
				gaugeImage.transform.localScale = new Vector3(x ? val : 1, y ? val : 1, z ? val : 1);
				currentVal = val;
				isStarted = true;
			}
			else
			{
				// 初回の0.0 ~ 値表示時は効果を再生しない。
				if (effectObject != null)
				{
					effectObject.SetActive(false);
					effectObject.SetActive(true);
				}					
			}
		}
	}

	void
	Update()
	{
		// Exact equality is reachable because the snap branch below assigns val directly.
		if (currentVal == val)
			return;

		if (Mathf.Abs(currentVal - val) < 0.01f) // 差が0.01より小さかったら即終わらせる。
		{
			currentVal = val;
			gaugeImage.transform.localScale = new Vector3(x ? currentVal : 1, y ? currentVal : 1, z ? currentVal : 1);
		}
		else
		{

			currentVal =
				Mathf.Lerp(currentVal, val, Time.smoothDeltaTime * speed);
			gaugeImage.transform.localScale = new Vector3(x ? currentVal : 1, y ? currentVal : 1, z ? currentVal : 1);
		}


	}

	/// <summary>
	/// 値をスルーせずに追加的に与える場合に使用できます。
	/// </summary>
	public float FillAmount
	{
		get
		{
			if (gaugeImage != null)
				return val;
			return 0;
		}
		set
		{
			// Writes the scale without changing val or currentVal, so Update's next easing step
			// overwrites it unless currentVal already equals val.
			if (gaugeImage != null)
				gaugeImage.transform.localScale = new Vector3(x ? value : 1, y ? value : 1, z ? value : 1);
		}
	}
}

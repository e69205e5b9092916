/*
 * Drives a UI Image fill toward a target value. The first Val set after enabling fills the image
 * at once. Later sets store the target and restart effectObject, and Update eases fillAmount
 * toward it each frame.
 */
using UnityEngine;

/// <summary>
/// UI用ゲージのLerpを行うスクリプト
/// 初回の値はすぐ埋めて、その後はスムーズに変化する。 (isStartedが)
/// </summary>
public class DCGaugeLerpAnim : MonoBehaviour
{
	public UnityEngine.UI.Image gaugeImage;

	public float speed = 0.5f;

	public float val;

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
		// Re-arms the instant first fill, so the first set after re-enabling jumps instead of
		// easing.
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
				gaugeImage.fillAmount = val;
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
		// With speed 0.5 and a smoothed frame time of 0.02, each frame closes 1% of the remaining
		// gap until the gap is under 0.01, and then it snaps.
		if (Mathf.Abs(gaugeImage.fillAmount - val) < 0.01f) // 差が0.01より小さかったら即終わらせる。
		{
			gaugeImage.fillAmount = val;
		}
		else
		{
			gaugeImage.fillAmount = Mathf.Lerp(gaugeImage.fillAmount, val, Time.smoothDeltaTime * speed);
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
				return gaugeImage.fillAmount;
			return 0;
		}
		set
		{
			if (gaugeImage != null)
				gaugeImage.fillAmount = value;
		}
	}
}

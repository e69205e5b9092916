/*
 * Plays spriteSeq on a UI Image, choosing frames from a curve of time since enable.
 */
using UnityEngine;

public class DCImageSeqAnim : MonoBehaviour {
	
	public Sprite[] spriteSeq;
	public AnimationCurve animCurve;
	public UnityEngine.UI.Image imgSprite;

	public float animSpeed = 1.0f;

	private float startTime;

	private void OnEnable() {
		startTime = Time.time;
	}
	
	private void Update() {
		float val = animCurve.Evaluate((Time.time - startTime) * animSpeed);
		// With 4 sprites, a curve value of 0.6 gives index 2; values outside 0..1 clamp to the
		// first or last sprite.
		imgSprite.sprite = spriteSeq[Mathf.Clamp(Mathf.FloorToInt(val * spriteSeq.Length), 0, spriteSeq.Length - 1)];
		
		imgSprite.SetNativeSize();
	}
}

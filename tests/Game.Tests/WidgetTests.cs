/*
 * Tests four UI widgets, each in a fresh scene: tab switching, a curve-driven scale animation, a
 * rect that fills its parent, and a ranged value lookup. Each test builds objects with Scene.Add
 * and a setup callback, then steps time or calls methods and checks the results.
 */
using UnityEngine;
using Xunit;

public class WidgetTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so each fact starts from a reset scene.
	/// </summary>
	public WidgetTests() { Scene.Fresh(); }

	[Fact]
	public void TabSelectShowsOnlyTheChosenChild()
	{
		var tabs = new GameObject[3];
		for (int i = 0; i < 3; i++) tabs[i] = new GameObject("tab" + i);
		var sel = Scene.Add<DCTabSelect>("tabs", t => { t.tabs = tabs; t.firstTabs = 1; t.startType = DCTab.StartType.InitWithAwake; });
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(tabs, g => g.activeSelf));
		sel.TabSelect(2);
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(tabs, g => g.activeSelf));
		Assert.Same(tabs[2], sel.GetCurrentTabObject());
	}

	[Fact]
	public void LocalScaleAnimFollowsItsCurveOverFrames()
	{
		// Both keys have slope 2, so the curve is a straight line from 0 to 2, and at 0.5 seconds
		// it reads about 1.
		var anim = Scene.Add<DCLocalScaleAnim>("pop", a => { a.x = a.y = true; a.animCurve = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 2, 2, 2)); a.disableOnAnimEnd = true; });
		Scene.Run(0.5f);
		Assert.InRange(anim.transform.localScale.x, 0.9f, 1.1f);
		Assert.Equal(anim.transform.localScale.x, anim.transform.localScale.y);
		Assert.Equal(1f, anim.transform.localScale.z);
		// This runs past the end of the curve, so the scale settles at 2 and the component turns
		// itself off.
		Scene.Run(1f);
		Assert.Equal(2f, anim.transform.localScale.x, 2);
		Assert.False(anim.enabled);
	}

	[Fact]
	public void StartAndFillRectFillsItsParentAtStart()
	{
		var parent = new GameObject("panel").AddComponent<RectTransform>();
		var fill = Scene.Add<StartAndFillRect>("fill", f =>
		{
			var rt = f.gameObject.AddComponent<RectTransform>();
			(rt.sizeDelta, rt.localPosition) = (new Vector2(30, 40), new Vector3(5, 6, 0));
			f.extendSize = 12;
		}, parent);
		// Stepping one frame lets Start run before the checks.
		Engine.Step(0.02f);
		var r = (RectTransform)fill.transform;
		Assert.Equal((new Vector2(12, 12), Vector2.zero, Vector2.one, Vector3.zero), (r.sizeDelta, r.anchorMin, r.anchorMax, r.localPosition));
	}

	[Fact]
	public void RangeValueBeforeInsideAndAfterItsRange()
	{
		var r = new DCRangeValue(10, 100, 200, 300, 0, 10);
		Assert.Equal(10, r.getCurrentValue(-1));
		// An input of 5 gives 150 and a ratio of 1.5.
		Assert.Equal(150, r.getCurrentValue(5));
		Assert.Equal(300, r.getCurrentValue(10));
		Assert.Equal(1.5f, r.getCurrentRatio(5), 3);
	}
}

/*
 * Checks the motion components by building each one in a fresh scene, running simulated frames and
 * reading the transforms, renderers and line points they leave. Scene.Add creates an object with
 * one component and lets the test set its fields before the first frame runs. Scene.Run advances
 * many 0.02 s frames and Engine.Step advances one. Random movers are checked only for change and
 * bounds, while time-driven ones are checked against values traced from speed times time or from a
 * straight-line curve. Every test ends by asserting that the engine logged no errors.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MotionTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the constructor gives every test an empty
	/// scene.
	/// </summary>
	public MotionTests() { Scene.Fresh(); }

	/// <summary>
	/// Keys at (0,0) and (1,v1), with both tangents equal to the slope v1, make a straight line, so
	/// the curve reads v1 × t; Line(90) at 0.5 gives 45.
	/// </summary>
	static AnimationCurve Line(float v1) => new AnimationCurve(new Keyframe(0, 0, v1, v1), new Keyframe(1, v1, v1, v1));

	/// <summary>
	/// The local position is set before fill runs, so fill sees the start position and may still
	/// change it.
	/// </summary>
	static T At<T>(Vector3 pos, Action<T> fill) where T : Component =>
		Scene.Add<T>(typeof(T).Name, c => { c.transform.localPosition = pos; fill(c); });

	[Fact]
	public void TweenedComponentsWanderWithinTheirRange()
	{
		// Wanders ±1 around (2,3) on x and y, so x must stay in 1..3 and y in 2..4.
		var hover = At<DCHoverMove>(new Vector3(2, 3, 0), h => { h.range = 1; h.speed = 4; h.x = h.y = true; });
		var rect = Scene.Add<DCHoverMoveRect>("rect", h =>
		{
			// The RectTransform replaces the plain Transform, and its anchored (10,20) is the
			// start of a 5-unit wander on x only: x stays in 5..15 and y stays at 20.
			h.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(10, 20);
			h.range = 5; h.speed = 20; h.x = true;
		});
		var point = At<DCRandomMoveToPoint>(new Vector3(9, 9, 0), p =>
		{
			p.minRange = new Vector3(-1, -1, 0); p.maxRange = new Vector3(1, 1, 0);
			// The move waits 0.5 s before it starts, so a read at 0.4 s still finds the start
			// position (9,9,0).
			p.speed = 20; p.startDelay = 0.5f; p.easetype = iTween.EaseType.linear;
		});
		// Looping random turns of up to 30° about z.
		var rot = At<DCRandomRotAnim>(Vector3.zero, r => { r.loop = true; r.z = true; r.range = 30; r.speed = 90; r.easetype = iTween.EaseType.linear; });

		Scene.Run(0.4f);
		Assert.Equal(new Vector3(9, 9, 0), point.transform.localPosition); // still waiting for its delay
		// Positions after 0.4 s, compared later to show that each component kept moving rather
		// than stopping after one move.
		Vector3 hoverSeen = hover.transform.localPosition, rectSeen = rect.transform.localPosition;
		float rotSeen = rot.transform.localEulerAngles.z;
		Scene.Run(1.6f);

		// each has moved, and stays within range of where it started
		Assert.NotEqual(hoverSeen, hover.transform.localPosition);
		Assert.InRange(hover.transform.localPosition.x, 1f, 3f);
		Assert.InRange(hover.transform.localPosition.y, 2f, 4f);
		Assert.NotEqual(rectSeen, rect.transform.localPosition);
		Assert.InRange(rect.transform.localPosition.x, 5f, 15f);
		Assert.Equal(20f, rect.transform.localPosition.y, 3);
		var p = point.transform.localPosition;
		// The point is bounded by minRange..maxRange themselves, not by offsets around the start
		// (9,9).
		Assert.True(Mathf.Abs(p.x) <= 1 && Mathf.Abs(p.y) <= 1, "random point " + p);
		Assert.Null(point.GetComponent<iTween>()); // one move, then rest
		Assert.NotEqual(rotSeen, rot.transform.localEulerAngles.z);
		// Euler angles come back in 0..360, so a turn to -20° reads 340; the smaller of z and 360
		// − z gives 20 for the check, and the extra 0.01 allows float error at the edge.
		Assert.InRange(Math.Min(rot.transform.localEulerAngles.z, 360 - rot.transform.localEulerAngles.z), 0f, 30.01f);
		Assert.NotNull(rot.GetComponent<iTween>()); // looping: a new turn after each one
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RandomPointOfARotatedBoxColliderTurnsItsCentreOffsetToo()
	{
		// Turned 90° about z, the centre offset (2,0,0) becomes (0,2,0), and size zero leaves no
		// random spread, so the result must be (5+0, 0+2, 0) = (5,2,0).
		var box = new GameObject("box").AddComponent<BoxCollider>();
		box.transform.position = new Vector3(5, 0, 0);
		box.transform.rotation = Quaternion.Euler(0, 0, 90);
		box.center = new Vector3(2, 0, 0); box.size = Vector3.zero;
		Assert.True(Vector3.Distance(new Vector3(5, 2, 0), DCUtility.getRandomPosFromCollider(box)) < 1e-4f);
	}

	[Fact]
	public void TimeDrivenComponentsMoveByTheirSpeedsAndCurves()
	{
		// Full right and half down at speed 2 for 1 s takes the pad to (2,-1,0).
		Engine.SetAxis("Horizontal", 1); Engine.SetAxis("Vertical", -0.5f);
		var pad = Scene.Add<MoveControll>("pad", m => m.speed = 2);
		// 90°/s about y gives 90° after 1 s.
		var wave = Scene.Add<WaveAnimation>("wave", w => w.speed = 90);
		Transform a = new GameObject("a").transform, b = new GameObject("b").transform;
		// Starts at y -14.9, so the first frame's fall of 10 × 0.02 = 0.2 takes it past -15.
		b.localPosition = new Vector3(3, -14.9f, 1);
		Scene.Add<BackGroundMoveTest>("bg", g => { g.bgImg = new[] { a, b }; g.speed = 10; });
		var pos = Scene.Add<DCLocalPosAnim>("pos", p => { p.pos2 = new Vector3(4, 0, 0); p.animCurve = Line(1); });
		var rot = Scene.Add<DCLocalRotAnim>("rot", r => { r.z = true; r.animCurve = Line(90); });

		// At 0.5 s the straight curves give x = 4 × 0.5 = 2 and z = 90 × 0.5 = 45°.
		Scene.Run(0.5f);
		Assert.Equal(2f, pos.transform.localPosition.x, 2);
		Assert.Equal(45f, rot.transform.localEulerAngles.z, 1);
		Scene.Run(0.5f);
		Assert.True(Vector3.Distance(new Vector3(2, -1, 0), pad.transform.position) < 1e-4f, "pad at " + pad.transform.position);
		Assert.Equal(90f, wave.transform.localEulerAngles.y, 2);
		// a has no wrap within reach: 10 units/s for 1 s takes it from 0 to -10.
		Assert.Equal(-10f, a.localPosition.y, 3);
		// b fell past -15 in the first frame, went back to the top at a whole x, and fell on from there
		Assert.Equal(15f - 49 * 0.2f, b.localPosition.y, 3);
		// The new x is a whole number between -15 and 14, while z keeps the 1 it started with.
		Assert.Equal(MathF.Round(b.localPosition.x), b.localPosition.x);
		Assert.InRange(b.localPosition.x, -15f, 14f);
		Assert.Equal(1f, b.localPosition.z);
		// The position curve reaches 1 at t = 1, so x ends at pos2.x = 4.
		Assert.Equal(4f, pos.transform.localPosition.x, 3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FacingFollowsTravelAndFlipsPastTheOffset()
	{
		Engine.SetAxis("Horizontal", 1);
		var mover = Scene.Add<MoveControll>("mover", m => { m.speed = 3; m.transform.position = new Vector3(0, 0, 0); });
		var anchor = new GameObject("anchor").transform;
		anchor.SetParent(mover.transform, false);
		// The object is inactive when DCRotateToForward is added, so Unity holds back its Awake
		// and OnEnable until rotAnchor and upward are set and the object is active again.
		mover.gameObject.SetActive(false);
		var face = mover.gameObject.AddComponent<DCRotateToForward>();
		face.rotAnchor = anchor; face.upward = Vector3.forward;
		mover.gameObject.SetActive(true);
		// Flips about y when its x is greater than the offset; starting at x -1, it faces 0°.
		var flip = At<DCFlipObject>(new Vector3(-1, 0, 0), f => { f.testAxis = DCFlipObject.VectorAxis.X; f.flipAxis = DCFlipObject.VectorAxis.Y; f.isGreater = true; });

		Scene.Run(0.2f);
		// Moving along +x at speed 3, the anchor's forward must point along +x.
		var facing = anchor.rotation * Vector3.forward;
		Assert.True(Vector3.Distance(Vector3.right, facing) < 1e-3f, "faces " + facing);
		Assert.Equal(0f, flip.transform.eulerAngles.y, 3);
		flip.transform.position = new Vector3(0.5f, 0, 0);
		Engine.Step(0.02f);
		Assert.Equal(180f, flip.transform.eulerAngles.y, 3);
		flip.transform.position = new Vector3(0f, 0, 0); // exactly at the offset: not past it
		Engine.Step(0.02f);
		Assert.Equal(0f, flip.transform.eulerAngles.y, 3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CircleTestDrawsAHalfTurnThenAFiveQuarterTurn()
	{
		var pts = new[] { 0f, 0f, 1f, 5f, 7f };
		var obj = Array.ConvertAll(pts, x => new GameObject("p").transform);
		for (int i = 0; i < obj.Length; i++) obj[i].position = new Vector3(pts[i], 0, 0);
		var circle = Scene.Add<CircleTest>("circle", c => { c.gameObject.AddComponent<LineRenderer>(); c.obj = obj; c.smoothLine = 3; });
		// One frame draws the path. With smoothLine 3 the angle step is 30°, and each arc leaves
		// out its 180° start: the half turn gives 6 points (150..0), the five-quarter turn 9
		// (210..450), plus the start point makes 16.
		Engine.Step(0.02f);
		var line = circle.GetComponent<LineRenderer>().positions;
		Assert.Equal(1 + 6 + 9, line.Length); // start, 150..0 degrees around arc[1], 210..450 around arc[2]
		Assert.Equal(Vector3.zero, line[0]);
		// Index 6 ends the first arc at angle 0, and index 15 ends the second at 450°, the top of
		// its circle.
		Assert.True(Vector3.Distance(new Vector3(2, 0, 0), line[6]) < 1e-4f);
		Assert.True(Vector3.Distance(new Vector3(5, 2, 0), line[15]) < 1e-4f);

		circle.smoothLine = 0.2f; // raised to 1: quarter turns
		Engine.Step(0.02f);
		// At 90° steps the half turn has 2 points (90, 0) and the five-quarter turn 3 (270, 360,
		// 450), plus the start point: 6.
		Assert.Equal(1 + 2 + 3, circle.GetComponent<LineRenderer>().positions.Length);
	}

	[Fact]
	public void MaterialAndMeshSwitchers()
	{
		Material Mat(string n) => new Material { name = n };
		MeshRenderer Rend(string n, Transform parent = null)
		{
			var r = new GameObject(n).AddComponent<MeshRenderer>();
			r.transform.SetParent(parent, false);
			r.sharedMaterial = Mat("base");
			return r;
		}
		var rs = new[] { Rend("r0"), Rend("r1") };
		var anim = Scene.Add<DCMatChangeAnimation>("flash", m =>
		{
			m.renderObject = rs; m.changeMat = new[] { Mat("hit0"), Mat("hit1") };
			// The curve value is 2t, so it stays below 1 up to 0.5 s and is 1 or more after that,
			// until the 0.8 s duration ends.
			m.animatCurve = Line(2); m.duration = 0.8f;
		});
		string Names() => rs[0].sharedMaterial.name + "," + rs[1].sharedMaterial.name;
		anim.MatChangeAnimStart();
		// At 0.3 s the curve is 0.6, so the defaults stay.
		Scene.Run(0.3f);
		// Reading Renderer.material makes Unity give each renderer its own copy named with the "
		// (Instance)" suffix, so the default put back is that copy, not the shared asset.
		Assert.Equal("base (Instance),base (Instance)", Names());
		// At 0.7 s the curve is 1.4.
		Scene.Run(0.4f);
		Assert.Equal("hit0,hit1", Names()); // curve at 1 or more
		Scene.Run(0.3f);
		Assert.Equal("base (Instance),base (Instance)", Names()); // past the duration: back and stopped

		var frag = Scene.Add<DCFragmentMatSwitch>("frag", f =>
		{
			for (int i = 0; i < 3; i++) Rend("piece", f.transform);
			f.replaceMat = new[] { Mat("a"), Mat("b") };
		});
		// Index 1 of replaceMat goes on every child renderer.
		frag.ReplaceMat(1);
		foreach (Transform t in frag.transform) Assert.Equal("b", t.GetComponent<Renderer>().sharedMaterial.name);
		frag.SetToDefaultMat();
		foreach (Transform t in frag.transform) Assert.Equal("base (Instance)", t.GetComponent<Renderer>().sharedMaterial.name);

		var images = new[] { new GameObject("i0").AddComponent<Image>(), new GameObject("i1").AddComponent<Image>() };
		var setter = Scene.Add<SetImageMaterial>("img", s => s.images = images);
		var glow = Mat("glow");
		setter.SetRenderMat(glow);
		Assert.All(images, i => Assert.Same(glow, i.material));

		var meshes = Array.ConvertAll(new int[10], _ => new Mesh());
		var slots = Array.ConvertAll(new int[4], _ => new GameObject("digit").AddComponent<MeshFilter>());
		var number = Scene.Add<DCMeshNumberArray>("number", n => { n.numberMeshs = meshes; n.numberObject = slots; });
		// 307 puts digits 3, 0, 7 in the first three slots, taking the mesh at each digit's index,
		// and hides the unused fourth slot; 5 then uses only slot 0 and hides the rest.
		number.DisplayNumber(307);
		Assert.Equal(new[] { meshes[3], meshes[0], meshes[7] }, new[] { slots[0].mesh, slots[1].mesh, slots[2].mesh });
		Assert.Equal(new[] { true, true, true, false }, Array.ConvertAll(slots, s => s.gameObject.activeSelf));
		number.DisplayNumber(5);
		Assert.Same(meshes[5], slots[0].mesh);
		Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(slots, s => s.gameObject.activeSelf));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AddMixingTransformMixesTheChildAtItsPathIntoTheClip()
	{
		var wave = new AnimationClip { name = "wave" };
		var body = new GameObject("body").transform;
		var arm = new GameObject("arm").transform;
		arm.SetParent(body);
		var fsm = Scene.Add<PlayMakerFSM>("robot", f =>
		{
			f.gameObject.AddComponent<Animation>().clip = wave;
			body.SetParent(f.transform);
			// The action finds "body/arm" starting from the FSM's object and mixes only arm
			// (recursive false) into the clip named "wave".
			f.Fsm.AddState("idle").AddState("mix", new HutongGames.PlayMaker.Actions.AddMixingTransform { animationName = "wave", transform = "body/arm", recursive = false })
				.AddGlobalTransition("MIX", "mix");
		});
		// One frame starts the FSM in its first state, idle, before the event arrives.
		Engine.Step(0.02f);
		fsm.SendEvent("MIX");
		var anim = fsm.GetComponent<Animation>();
		Assert.Equal(new[] { (arm, false) }, anim["wave"].mixingTransforms);
		// Looking up a clip that was never added gives null; it does not create one.
		Assert.Null(anim["walk"]);
		Assert.Empty(Engine.Errors);
	}
}

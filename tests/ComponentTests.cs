using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The scene components' jobs C1–C18, each on the few objects it needs, run by the stand-in engine.</summary>
public class ComponentTests : SceneTest
{
	/// <summary>Builds the objects as a scene holds them: every field set before the first Awake.</summary>
	static void Scene(Action build)
	{
		// Loading runs build with Host.loading set, so activation changes inside it wake nothing,
		// and every active script is woken only after build returns.
		Host.RegisterScene("Test", build);
		Host.LoadScene("Test");
	}

	static GameObject Child(string name, GameObject parent, Vector3 localPosition, params Type[] components)
	{
		var g = new GameObject(name, components);
		// SetParent with false keeps local values, so the localPosition set next is measured from
		// the parent.
		g.transform.SetParent(parent?.transform, false);
		g.transform.localPosition = localPosition;
		return g;
	}

	/// <summary>
	/// Compares by distance, so the tolerance bounds the whole vector rather than each axis.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

	static GameObject MainCamera()
	{
		GameObject camera = Child("Camera", null, Vector3.zero, typeof(Camera));
		// MainCamera is the tag that Unity's Camera.main looks up.
		camera.tag = "MainCamera";
		return camera;
	}

	[Fact]
	public void C1_AnimateSlidesInFromItsSideSnapsOutAndBlocksItsButton()
	{
		GameObject panel = null;
		MyAnimations screen = null;
		Scene(() =>
		{
			screen = Child("Screen", null, Vector3.zero, typeof(MyAnimations)).GetComponent<MyAnimations>();
			panel = Child("Panel", screen.gameObject, new Vector3(10, 20, 0), typeof(MyAnimate), typeof(Button));
			screen.myLeft = panel;
		});
		Button button = panel.GetComponent<Button>();

		// On the way in, the panel is expected 500 units left of its rest x (10 - 500 = -490),
		// with its button off.
		screen.MyAnimateIn(true);
		Near(new Vector3(-490, 20, 0), panel.transform.localPosition);
		Assert.False(button.interactable);
		// 14 frames are about 0.233 s and 16 about 0.267 s, so the button must come back on
		// between them, near a quarter of a second.
		Host.Frame(14);
		Assert.False(button.interactable);
		Host.Frame(2);
		Assert.True(button.interactable);
		// 126 frames in all (2.1 s) must leave the panel at rest.
		Host.Frame(110);
		Near(new Vector3(10, 20, 0), panel.transform.localPosition);

		// Going out is expected to snap the panel to the off-screen spot at once and deactivate
		// it.
		screen.MyAnimateOut();
		Near(new Vector3(-490, 20, 0), panel.transform.localPosition);
		Assert.False(panel.activeSelf);

		// With false, the panel is shown at rest with no slide.
		screen.MyAnimateIn(false);
		Assert.True(panel.activeSelf);
		Near(new Vector3(10, 20, 0), panel.transform.localPosition);
	}

	[Fact]
	public void C2_SmoothMoveReachesEachEndAndCallsOnComplete()
	{
		GameObject g = Child("Mover", null, Vector3.zero, typeof(MySmoothMove));
		MySmoothMove move = g.GetComponent<MySmoothMove>();
		int completed = 0;

		// Scaling and moving run side by side. 40 frames (0.667 s) outlast both 0.5 s durations,
		// so both must have finished.
		move.MyScale(Vector3.one * 2, 0.5f, () => completed++);
		move.MyMove(new Vector3(0, 3, 0), 0.5f, () => completed++);
		Host.Frame(40);
		Near(Vector3.one * 2, g.transform.localScale);
		Near(new Vector3(0, 3, 0), g.transform.localPosition);

		// A y of 1 is expected to turn the object 90 degrees. The same vector again in
		// MyMoveAndRotate brings the world y angle to 180.
		move.MyRotate(new Vector3(0, 1, 0), 0.5f, () => completed++);
		Host.Frame(40);
		Assert.Equal(90, g.transform.localEulerAngles.y, 1);

		move.MyMoveAndRotate(new Vector3(0, 5, 0), new Vector3(0, 1, 0), 0.5f, () => completed++);
		Host.Frame(40);
		Near(new Vector3(0, 5, 0), g.transform.localPosition);
		Assert.Equal(180, g.transform.rotation.eulerAngles.y, 1);

		// With a 1 s duration, 30 frames (0.5 s) must find the object near the far end, x above
		// 3.9, and 70 frames in all (1.167 s) must find it back at zero. The count of 5 is one
		// callback for each call above.
		move.MyPingPongLocation(Vector3.zero, new Vector3(4, 0, 0), 1f, () => completed++);
		Host.Frame(30);
		Assert.True(g.transform.localPosition.x > 3.9f);
		Host.Frame(40);
		Near(Vector3.zero, g.transform.localPosition);
		Assert.Equal(5, completed);

		// Shaking must carry the object more than 0.05 from the origin within 30 frames.
		move.MyStartShaking(Vector3.zero, 0.1f, 0.05f);
		float farthest = 0;
		for (int i = 0; i < 30; i++)
		{
			Host.Frame();
			farthest = Mathf.Max(farthest, g.transform.localPosition.magnitude);
		}
		Assert.True(move.myIsShaking);
		Assert.True(farthest > 0.05f);
		// One frame lets the stop take effect, and after it the position must not change for 30
		// frames.
		move.MyStopAllMotion();
		Host.Frame();
		Vector3 stopped = g.transform.localPosition;
		Host.Frame(30);
		Assert.Equal(stopped, g.transform.localPosition);
	}

	[Fact]
	public void C2_ASecondCallWhileOneRunsCompletesAtOnceAndStopAllLeavesOnCompleteUncalled()
	{
		MySmoothMove move = Child("Mover", null, Vector3.zero, typeof(MySmoothMove)).GetComponent<MySmoothMove>();
		bool first = false, second = false;
		// The second MyMove is expected to report completion at once without taking over. The
		// first keeps running and ends at its own target within 70 frames (1.167 s).
		move.MyMove(new Vector3(0, 3, 0), 1f, () => first = true);
		move.MyMove(new Vector3(9, 9, 9), 1f, () => second = true);
		Assert.True(second);
		Assert.False(first);
		Host.Frame(70);
		Assert.True(first);
		Near(new Vector3(0, 3, 0), move.transform.localPosition);

		bool scaled = false, moved = false;
		move.MyScale(Vector3.one * 3, 1f, () => scaled = true);
		move.MyMove(Vector3.zero, 1f, () => moved = true);
		Host.Frame(10);
		// Stopping after 10 frames (0.167 s) must drop both callbacks, clear both flags and leave
		// the scale short of 3.
		move.MyStopAllMotion();
		Host.Frame(90);
		Assert.False(scaled || moved);
		Assert.False(move.myIsMoving || move.myIsScaling);
		Assert.True(move.transform.localScale.x < 3);
	}

	[Fact]
	public void C3_MiniCubesSwingAlongTheirDirectionOrSnapAtCorners()
	{
		GameObject g = Child("Mini Cube", null, Vector3.zero, typeof(MyMiniCube), typeof(MySmoothMove));
		MyMiniCube cube = g.GetComponent<MyMiniCube>();
		cube.mySmoothMove = g.GetComponent<MySmoothMove>();
		cube.myLocation = new Vector3(1, 1, 0);
		cube.myMoveDirection = Vector3.up;
		bool done = false;

		// Moving up, the bump may change y but never x. After 100 frames it must be done and back
		// at myLocation.
		cube.MyBump(() => done = true);
		Host.Frame(20);
		Assert.Equal(1, g.transform.localPosition.x, 3);
		Host.Frame(80);
		Assert.True(done);
		Near(cube.myLocation, g.transform.localPosition);

		cube.MyPulsate();
		Host.Frame(200);
		Near(cube.myLocation, g.transform.localPosition);
		done = false;
		cube.MyQuickPulsate(() => done = true);
		Host.Frame(100);
		Assert.True(done);

		// A corner cube finishes bumps and quick pulses at once, and the bump snaps it to
		// myOriginalLocation.
		cube.myIsCorner = true;
		cube.myOriginalLocation = new Vector3(5, 5, 5);
		done = false;
		cube.MyBump(() => done = true);
		Assert.True(done);
		Near(cube.myOriginalLocation, g.transform.localPosition);
		done = false;
		cube.MyQuickPulsate(() => done = true);
		Assert.True(done);
	}

	[Fact]
	public void C4_ShakeSwingsAroundItsStartThenReturnsAndCallsBack()
	{
		GameObject g = null;
		Scene(() => g = Child("Shaker", null, new Vector3(1, 2, 3), typeof(MyShake)));
		Host.Frame();
		MyShake shake = g.GetComponent<MyShake>();
		bool ended = false;
		shake.myShakeEnded = () => ended = true;

		shake.MyShakeObject(new Vector3(10, 0, 0), 0.5f, 1f);
		Host.Frame(8);
		// The position follows a 10-unit sine of period 0.5 s around x = 1. At a progress of 8/60
		// s the phase is 2π·0.267 ≈ 1.676 rad and the sine ≈ 0.994, so x ≈ 10.9, which is also why
		// x above 9 holds.
		Assert.Equal(1 + 10 * Mathf.Sin(2 * Mathf.PI * shake.myShakeProgress / 0.5f), g.transform.localPosition.x, 3);
		Assert.True(g.transform.localPosition.x > 9);
		// Within 38 frames of the call, the shake must have ended, called back and restored the
		// start position.
		Host.Frame(30);
		Assert.True(ended);
		Near(new Vector3(1, 2, 3), g.transform.localPosition);
	}

	[Fact]
	public void C5_CameraShakeMovesTheMainCameraThenPutsItBackAndSaysSoEachTime()
	{
		GameObject camera = MainCamera();
		camera.transform.localPosition = new Vector3(0, 1, -10);
		MyCameraShake shaker = Child("Shaker", null, Vector3.zero, typeof(MyCameraShake)).GetComponent<MyCameraShake>();
		int ended = 0;

		shaker.MyShakeCamera();
		Host.Frame(5);
		// After 5 frames the camera must be off its spot, and after 25 (0.417 s) exactly back on
		// it.
		Assert.NotEqual(new Vector3(0, 1, -10), camera.transform.position);
		Host.Frame(20);
		Assert.Equal(new Vector3(0, 1, -10), camera.transform.position);

		// MyShakeEnded is static, so the listener is removed in finally to keep it from counting
		// shakes in other tests.
		MyCameraShake.MyCameraShakeHandler listener = () => ended++;
		MyCameraShake.MyShakeEnded += listener;
		try
		{
			shaker.MyShakeCamera();
			Host.Frame(25);
			Assert.Equal(1, ended);
			Assert.Equal(new Vector3(0, 1, -10), camera.transform.position);
		}
		finally
		{
			MyCameraShake.MyShakeEnded -= listener;
		}
	}

	[Fact]
	public void C6_GravityDropWaitsItsDelayThenFallsFasterAndTumbles()
	{
		MyGravityDrop drop = Child("Drop", null, new Vector3(0, 10, 0), typeof(MyGravityDrop)).GetComponent<MyGravityDrop>();
		drop.MyShouldDropAfterTime(0.5f, true);
		// 29 frames are 0.483 s, short of the 0.5 s delay, so the height and myStarted stay
		// unchanged. The test calls MyUpdate itself after each frame.
		for (int i = 0; i < 29; i++)
		{
			Host.Frame();
			drop.MyUpdate();
		}
		Assert.Equal(10, drop.transform.position.y);
		Assert.False(drop.myStarted);

		var heights = new float[40];
		for (int i = 0; i < heights.Length; i++)
		{
			Host.Frame();
			drop.MyUpdate();
			heights[i] = drop.transform.position.y;
		}
		Assert.True(drop.myStarted);
		// The 30th frame crosses the delay. Later drops per frame must be larger than earlier
		// ones, which shows the fall speeds up.
		Assert.True(heights[38] - heights[39] > heights[20] - heights[21]);
		Assert.True(heights[20] - heights[21] > 0);
		Assert.NotEqual(Quaternion.identity.eulerAngles, drop.transform.localEulerAngles);

		// After MyReset, a MyUpdate must leave the height where it was.
		drop.MyReset();
		drop.MyUpdate();
		Assert.Equal(heights[39], drop.transform.position.y);

		// At timeScale 0.5, 120 frames with a deltaTime of 1/120 s make the same second of game
		// time as 60 frames at scale 1. A ratio within 5% therefore shows that the fall follows
		// game time, not frame count.
		float FallInOneSecond(float timeScale)
		{
			Time.timeScale = timeScale;
			drop.MyReset();
			drop.transform.position = Vector3.zero;
			drop.MyShouldDropAfterTime(0, false);
			for (int i = 0; i < 60 / timeScale; i++)
			{
				Host.Frame();
				drop.MyUpdate();
			}
			return -drop.transform.position.y;
		}
		Assert.InRange(FallInOneSecond(1) / FallInOneSecond(0.5f), 0.95f, 1.05f);
	}

	[Fact]
	public void C7_FloatingBackgroundFillsTheViewAndPlatformsDriftDownAndWrap()
	{
		GameObject background = null;
		Scene(() =>
		{
			MainCamera();
			background = Child("Background", null, new Vector3(0, 0, 10), typeof(MyFloatingBackground));
		});
		Host.Frame();
		// The height seen at distance 10 with a 60-degree vertical view is 2·tan 30°·10 ≈ 11.55.
		// On a 1080 by 1920 screen the width is 11.55·0.5625 ≈ 6.50.
		float height = 2 * Mathf.Tan(30 * Mathf.Deg2Rad) * 10;
		Near(new Vector3(0, 0, 10), background.transform.position);
		Near(new Vector3(height * 1080 / 1920f, height, 1), background.transform.localScale);

		MyFloatingPlatform platform = Child("Platform", null, Vector3.zero, typeof(MyFloatingPlatform)).GetComponent<MyFloatingPlatform>();
		platform.MySetPositionAtTop();
		// After 60 frames from the top, the platform is expected at y 0.9 and z 1.
		Host.Frame(60);
		Assert.Equal(0.9f, platform.transform.localPosition.y, 3);
		Assert.Equal(1, platform.transform.localPosition.z);
		float lowest = 1;
		// Over 1200 more frames (20 s), the platform must sink below -0.99 and end back above 0.9,
		// so it wraps to the top.
		for (int i = 0; i < 1200; i++)
		{
			Host.Frame();
			lowest = Mathf.Min(lowest, platform.transform.localPosition.y);
		}
		Assert.True(lowest < -0.99f);
		Assert.True(platform.transform.localPosition.y > 0.9f);
	}

	[Fact]
	public void C8_LitBackgroundCoversTheViewAtDepthHundredWithLightsAtItsEdges()
	{
		MyLitBackground lit = null;
		Scene(() =>
		{
			MainCamera();
			lit = Child("Lit", null, Vector3.zero, typeof(MyLitBackground)).GetComponent<MyLitBackground>();
			lit.myBG = Child("BG", lit.gameObject, Vector3.zero);
			lit.myTopLight = Child("Top", lit.gameObject, Vector3.zero, typeof(Light)).GetComponent<Light>();
			lit.myBottomLight = Child("Bottom", lit.gameObject, Vector3.zero, typeof(Light)).GetComponent<Light>();
		});
		Host.Frame();
		// At depth 100 the view is 2·tan 30°·100 ≈ 115.5 high, rounded up to 116, and 115.5·0.5625
		// ≈ 64.95 wide, rounded up to 65. The lights sit at ±58, half of 116, at depth 50.
		float height = 2 * Mathf.Tan(30 * Mathf.Deg2Rad) * 100;
		Near(new Vector3(0, 0, 100), lit.myBG.transform.localPosition);
		Near(new Vector3(Mathf.Ceil(height * 1080 / 1920f), Mathf.Ceil(height), 1), lit.myBG.transform.localScale);
		Near(new Vector3(0, Mathf.Ceil(height) / 2, 50), lit.myTopLight.transform.localPosition);
		Near(new Vector3(0, -Mathf.Ceil(height) / 2, 50), lit.myBottomLight.transform.localPosition);
		Assert.Equal(400, lit.myTopLight.range);
	}

	[Fact]
	public void C9_ScreenshotBackgroundLaysStripsAcrossTheScreenEachAtItsPhase()
	{
		MyScreenshotBackground background = null;
		Scene(() =>
		{
			MainCamera();
			background = Child("Screenshot", null, Vector3.zero, typeof(MyScreenshotBackground)).GetComponent<MyScreenshotBackground>();
			background.myDivision = Child("Division", null, Vector3.zero, typeof(Animator));
			background.myDivision.SetActive(false);
			// The inactive division is the template, and four copies of it are expected as
			// children.
			background.numDivisions = 4;
			background.myFactor = 2;
		});
		Host.Frame();
		Assert.Equal(4, background.transform.childCount);
		// Half the view width at depth 500 is tan 30°·500·0.5625 ≈ 162.4. The strips centre on the
		// middle of each quarter, at about -121.8, -40.6, 40.6 and 121.8.
		float halfWidth = Mathf.Tan(30 * Mathf.Deg2Rad) * 500 * 1080 / 1920f;
		for (int i = 0; i < 4; i++)
		{
			Transform strip = background.transform.GetChild(i);
			Near(new Vector3(-halfWidth + halfWidth * (2 * i + 1) / 4, 0, 500), strip.position, 0.1f);
			// 270 is the 1080-pixel width split four ways. Each strip starts the colour animation
			// a quarter further in: 0, 0.25, 0.5 and 0.75.
			Assert.Equal(270, strip.localScale.x);
			Assert.Equal("Color Animation", strip.GetComponent<Animator>().playingState);
			Assert.Equal(i / 4f, strip.GetComponent<Animator>().playingTime);
		}
	}

	[Fact]
	public void C10_GradientBackgroundTexturesTheQuadWithTwoColoursOrOneGrey()
	{
		MyGradientBackground gradient = null;
		Scene(() =>
		{
			GameObject quad = Child("Quad", null, Vector3.zero, typeof(MeshRenderer), typeof(MyGradientBackground));
			quad.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			gradient = quad.GetComponent<MyGradientBackground>();
			gradient.myQuad = quad;
			gradient.myTopColor = new Color(1, 0, 0);
			gradient.myBottomColor = new Color(0, 0, 1);
		});
		Host.Frame();
		Material material = gradient.GetComponent<MeshRenderer>().sharedMaterial;
		var texture = (Texture2D)material.mainTexture;
		// The texture is expected to hold the top colour in row 1 and the bottom colour in row 0,
		// with Clamp keeping the two ends from wrapping into each other when sampled.
		Assert.Equal(new Color(1, 0, 0), texture.GetPixel(0, 1));
		Assert.Equal(new Color(0, 0, 1), texture.GetPixel(0, 0));
		Assert.Equal(TextureWrapMode.Clamp, texture.wrapMode);

		// MySetSingleColor is expected to swap in a texture of uniform 0.25 grey.
		gradient.MySetSingleColor();
		texture = (Texture2D)material.mainTexture;
		Assert.Equal(new Color(0.25f, 0.25f, 0.25f), texture.GetPixel(0, 0));
		Assert.Equal(new Color(0.25f, 0.25f, 0.25f), texture.GetPixel(0, 1));
	}

	[Fact]
	public void C11_GradientFontColoursVerticesAlongItsGradientShiftedByOffset()
	{
		MyGradientFont font = Child("Text", null, Vector3.zero, typeof(MyGradientFont)).GetComponent<MyGradientFont>();
		VertexHelper Mesh()
		{
			var helper = new VertexHelper();
			// Two vertices, at (0, 0) and (20, 10), span the mesh's bounds on both axes.
			helper.AddVert(new UIVertex { position = new Vector3(0, 0, 0) });
			helper.AddVert(new UIVertex { position = new Vector3(20, 10, 0) });
			return helper;
		}
		UIVertex Vertex(VertexHelper helper, int i)
		{
			var v = new UIVertex();
			helper.PopulateUIVertex(ref v, i);
			return v;
		}

		VertexHelper vertical = Mesh();
		font.ModifyMesh(vertical);
		// In the vertical gradient, red is 0 at the bottom vertex and 255 at the top.
		Assert.Equal(0, Vertex(vertical, 0).color.r);
		Assert.Equal(255, Vertex(vertical, 1).color.r);

		font.GradientType = MyGradientFont.Type.Horizontal;
		font.Offset = 0.5f;
		VertexHelper horizontal = Mesh();
		font.ModifyMesh(horizontal);
		Assert.Equal(0, Vertex(horizontal, 0).color.r);
		// In the horizontal gradient with Offset 0.5, the right-hand vertex gets about half of
		// 255, which is 127, while the left one stays at 0.
		Assert.Equal(127, Vertex(horizontal, 1).color.r);

		// An empty mesh must go through without throwing.
		font.ModifyMesh(new VertexHelper());
	}

	[Fact]
	public void C12_MeshCombineMergesOneMeshPerMaterialAndLeavesMultiMaterialRenderers()
	{
		GameObject root = null, multi = null;
		Material a = new Material(Shader.Find("Standard")) { name = "A" }, b = new Material(Shader.Find("Standard")) { name = "B" };
		var triangle = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, triangles = new[] { 0, 1, 2 } };
		GameObject Part(Vector3 at, params Material[] materials)
		{
			GameObject part = Child("Part", root, at, typeof(MeshFilter), typeof(MeshRenderer));
			part.GetComponent<MeshFilter>().sharedMesh = triangle;
			part.GetComponent<MeshRenderer>().sharedMaterials = materials;
			return part;
		}
		Scene(() =>
		{
			root = Child("Root", null, new Vector3(100, 0, 0));
			// The scene holds two A parts, one B part and one part with both A and B. The root's
			// own offset (100, 0, 0) must not show in the merged vertices.
			Part(new Vector3(1, 0, 0), a);
			Part(new Vector3(0, 2, 0), a);
			Part(Vector3.zero, b);
			multi = Part(Vector3.zero, a, b);
			root.AddComponent<MyMeshCombine>();
		});
		Host.Frame();
		var combined = root.GetComponentsInChildren<MeshRenderer>().Where(r => r.name == "Combined mesh").ToList();
		Assert.Equal(new[] { "A", "B" }, combined.Select(r => r.sharedMaterial.name));
		Mesh merged = combined[0].GetComponent<MeshFilter>().sharedMesh;
		// The triangle (0,0,0), (1,0,0), (0,1,0) appears shifted by each A part's offset, (1,0,0)
		// then (0,2,0), and the indices of the second copy carry on from 3.
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 2, 0), new Vector3(1, 2, 0), new Vector3(0, 3, 0) }, merged.vertices);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, merged.triangles);
		Assert.Equal(3, combined[1].GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		// Three renderers remain: the two combined ones and the multi-material part, so the
		// single-material parts' renderers are gone.
		Assert.Equal(3, root.GetComponentsInChildren<MeshRenderer>().Length);
		Assert.NotNull(multi.GetComponent<MeshRenderer>());
	}

	[Fact]
	public void C13_GPULoaderRendersOnceFromHalfAUnitAboveThenClearsTheTarget()
	{
		Camera camera = null;
		Scene(() =>
		{
			camera = Child("Camera", null, Vector3.zero, typeof(Camera)).GetComponent<Camera>();
			Child("Loader", null, Vector3.zero, typeof(AssetGPULoader)).GetComponent<AssetGPULoader>().activeCamera = camera;
		});
		RenderTexture target = camera.targetTexture;
		// Loading the scene is expected to have given the camera a target 32 pixels wide.
		Assert.Equal(32, target.width);

		var obj = new GameObject("Object");
		obj.transform.position = new Vector3(1, 2, 3);
		UnityEngine.Object.FindObjectOfType<AssetGPULoader>().PreLoadObject(obj);
		// The camera goes half a unit above the object and looks straight down.
		Near(new Vector3(1, 2.5f, 3), camera.transform.position);
		Near(new Vector3(0, -1, 0), camera.transform.rotation * Vector3.forward);
		Assert.Equal(1, target.timesRendered);
		// After the single render, both the camera's target and RenderTexture.active are cleared.
		Assert.Null(camera.targetTexture);
		Assert.Null(RenderTexture.active);

		UnityEngine.Object.FindObjectOfType<AssetGPULoader>().PreLoadObject(obj);
		// A second preload renders into the same texture again, so the loader keeps hold of it.
		Assert.Equal(2, target.timesRendered);
	}

	[Fact]
	public void C14_SetLayerReachesEveryChildWhenAsked()
	{
		var parent = new GameObject("Parent");
		GameObject child = Child("Child", parent, Vector3.zero), hidden = Child("Hidden", child, Vector3.zero);
		hidden.SetActive(false);

		// With false only the parent changes, while the default call also reaches the inactive
		// grandchild. NameToLayer("UI") gives Unity's built-in layer 5.
		parent.SetLayer(5, false);
		Assert.Equal(new[] { 5, 0, 0 }, new[] { parent.layer, child.layer, hidden.layer });
		parent.SetLayer(LayerMask.NameToLayer("UI"));
		Assert.Equal(new[] { 5, 5, 5 }, new[] { parent.layer, child.layer, hidden.layer });
	}

	static IEnumerator Wait(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	}

	[Fact]
	public void C15_ParallelCoroutinesCountUpAndDownToZero()
	{
		Child("Support", null, Vector3.zero, typeof(MyParallelSupport));
		// Both waits join the group keyed "C15", so the count is 2. After 12 frames (0.2 s) the
		// 0.1 s wait has ended, and after 24 frames (0.4 s) the 0.3 s one has too.
		MyRunInfo group = Wait(0.1f).MyParallelCoroutine("C15");
		Wait(0.3f).MyParallelCoroutine("C15");
		Assert.Equal(2, group.count);
		Host.Frame(12);
		Assert.Equal(1, group.count);
		Host.Frame(12);
		Assert.Equal(0, group.count);
	}

	[Fact]
	public void C16_BallTurnsAtItsRpmPulsateScalesAndPlayerInfoGivesColours()
	{
		MyBall ball = Child("Ball", null, Vector3.zero, typeof(MyBall)).GetComponent<MyBall>();
		ball.myShouldRotate = true;
		ball.rpm = 60;
		ball.mySpinZ = true;
		// 60 rpm is 360 degrees a second, so 15 frames (0.25 s) give 90 degrees: about z while
		// mySpinZ is set, and about y after it is cleared.
		Host.Frame(15);
		Assert.Equal(90, ball.transform.localEulerAngles.z, 0);
		ball.transform.localRotation = Quaternion.identity;
		ball.mySpinZ = false;
		Host.Frame(15);
		Assert.Equal(90, ball.transform.localEulerAngles.y, 0);

		Text text = Child("Pulsing", null, Vector3.zero, typeof(Text), typeof(MyPulsate)).GetComponent<Text>();
		text.color = new Color(1, 0, 0, 0);
		// After 0.25 s the scale must be 1.1 and the alpha 0.5. After 1 s in all, they must be 1.2
		// and 1.
		Host.Frame(15);
		Assert.Equal(1.1f, text.transform.localScale.x, 3);
		Assert.Equal(0.5f, text.color.a, 3);
		Host.Frame(45);
		Assert.Equal(1.2f, text.transform.localScale.x, 3);
		Assert.Equal(1, text.color.a, 3);

		// MyColorForColor is checked against fixed HSV values, and Wood maps to white.
		Assert.Equal(Color.HSVToRGB(0, 245 / 255f, 225 / 255f), new MyPlayerInfo("Red", null, MyPlayerInfo.MyColor.Red).MyColorForColor());
		Assert.Equal(Color.HSVToRGB(350 / 360f, 220 / 255f, 1), new MyPlayerInfo("Glow Pink", null, MyPlayerInfo.MyColor.Glow_Pink).MyColorForColor());
		Assert.Equal(Color.white, new MyPlayerInfo("Wood", null, MyPlayerInfo.MyColor.Wood).MyColorForColor());
	}

	[Fact]
	public void C17_SpinnerTurnsItsCarouselContainerAboutItsAxis()
	{
		var container = new GameObject("Container");
		MySpinner spinner = Child("Preview", container, Vector3.zero, typeof(MySpinner)).GetComponent<MySpinner>();
		// Without myParent the container must not turn. With it and the y axis, one second (60
		// frames) turns the container by myParentSpinSpeed degrees about y.
		Host.Frame(60);
		Assert.Equal(Quaternion.identity.eulerAngles, container.transform.localEulerAngles);

		spinner.myParent = container;
		spinner.myParentSpinAxis = MySpinner.MyParentSpinAxis.y;
		Host.Frame(60);
		Assert.Equal(spinner.myParentSpinSpeed, container.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void C18_GridBringsAMeshRendererAndAMeshFilter()
	{
		var grid = new GameObject("Grid");
		grid.AddComponent<MyGrid>();
		// Adding MyGrid alone must leave both a MeshRenderer and a MeshFilter on the object.
		Assert.NotNull(grid.GetComponent<MeshRenderer>());
		Assert.NotNull(grid.GetComponent<MeshFilter>());
	}
}

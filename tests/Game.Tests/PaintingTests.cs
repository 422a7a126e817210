using UnityEngine;
using Xunit;

// Scene glue a painting scene carries: the finger moves the pen of the Painting or tk2dPainting on
// the same object (MoveTo on touch, LineTo while held).
public class FingerPainter : MonoBehaviour
{
	/// <summary>
	/// Set on the press frame and cleared on release, so LineTo goes only to points after the
	/// MoveTo. On the release frame LineTo is still sent before down is cleared, so the stroke
	/// reaches the release point.
	/// </summary>
	bool down;
	void Update()
	{
		Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// SendMessage reaches any component on this object with a method of that name, so the same
		// glue drives both Painting and tk2dPainting.
		if (Input.GetMouseButtonDown(0)) { down = true; SendMessage("MoveTo", point); }
		else if (down) SendMessage("LineTo", point);
		if (Input.GetMouseButtonUp(0)) down = false;
	}
}

/// <summary>
/// Counts OnStainDestroy messages; the mop test expects exactly one after the fade.
/// </summary>
public class StainListener : MonoBehaviour
{
	public int destroyed;
	void OnStainDestroy() { destroyed++; }
}

/// <summary>
/// xUnit does not run tests of one collection in parallel, which keeps them from sharing Host's
/// static state at the same time.
/// </summary>
[Collection("Host")]
public class PaintingTests
{
	// Orthographic size 1 on the default 1024 x 768 screen: 384 pixels per world unit, centre (512, 384).
	static void MakeCamera() { Kit.MainCamera(new Vector3(0, 0, -10)).orthographicSize = 1; }

	/// <summary>
	/// Maps a world point to screen pixels for this camera; for example (-0.99, 0.75) gives
	/// (131.84, 672).
	/// </summary>
	static Vector2 Screen(float x, float y) { return new Vector2(512 + x * 384, 384 + y * 384); }

	// A 2 x 2 quad centred on its object, uv 0..1, with a dirt texture and a MeshCollider.
	static GameObject Dirt(string name, Transform parent, int size)
	{
		// With 2 world units across, a size of 32 gives 16 texels per unit, so rows 0.5 apart are
		// 8 texels apart, matching the 8-texel stamps.
		return Kit.Quad(name, parent, Vector3.zero, 2, Kit.Filled(size, new Color(0.4f, 0.3f, 0.2f, 1)));
	}

	[Fact]
	public void MopStrokeClearsTheStainUntilItFadesAndReportsClean()
	{
		Host.Reset();
		MoppingStainScript stain = null; Painting3D painting = null; StainListener listener = null;
		Host.Build(() => {
			MakeCamera();
			listener = new GameObject("Listener").AddComponent<StainListener>();
			var go = new GameObject("Stain");
			Kit.Clips(go, Kit.Clip("fade", 0.5f, 0.5f, "DestroyStain"));
			stain = go.AddComponent<MoppingStainScript>();
			stain.AddEventListener(listener.gameObject);
			painting = Dirt("StainImage", go.transform, 32).AddComponent<Painting3D>();
			painting.stamp = Kit.Filled(8, Color.white);
		});
		Host.Run(0.3f);   // the stain counts its pixels after 0.2 s, then lets painting start
		// The mop wipes rows 8 texels (0.5 world) apart, as MoppingAnimalScript moves the pen.
		float[] rows = { -0.75f, -0.25f, 0.25f, 0.75f };
		for (int r = 0; r < rows.Length; r++) {
			// The pen is at z -1, in front of the quad at z 0; each row covers one quarter of the
			// texture height.
			painting.MoveTo(new Vector3(-0.99f, rows[r], -1));
			painting.LineTo(new Vector3(0.99f, rows[r], -1));
			// Gives the stain a frame to recount after each stroke. After three rows 25 % is left,
			// so the fade starts only on the fourth.
			Host.Step();
			Assert.Equal(r == 3, stain.animation.isPlaying);   // the fade starts only under 10 % left
		}
		// One second covers the fade clip given to the stain at build, whose DestroyStain event
		// ends it.
		Host.Run(1f);
		Assert.Equal(1, listener.destroyed);
		// Unity's == on objects is true for a destroyed component, so this checks the stain was
		// destroyed.
		Assert.True(stain == null);
	}

	[Fact]
	public void TouchWipesClearImageUntilTheWindowDirtIsDone()
	{
		Host.Reset();
		ClearImage image = null;
		Host.Build(() => {
			MakeCamera();
			var dirt = new GameObject("Dirt").AddComponent<CleanWindowDirtScript>();
			var go = Dirt("DirtImage", dirt.transform, 32);
			image = go.AddComponent<ClearImage>();
			// Painting3D is fetched rather than added here: ClearImage brings it, since Dirt adds
			// none (the mop test adds its own).
			go.GetComponent<Painting3D>().stamp = Kit.Filled(8, Color.white);
		});
		Host.Step();
		Assert.Equal(1f, image.GetRemainingPercentage());
		float[] rows = { -0.75f, -0.25f, 0.25f, 0.75f };
		for (int r = 0; r < rows.Length; r++) {
			Host.TouchDown(Screen(-0.99f, rows[r])); Host.Step();
			Host.TouchMove(Screen(0.99f, rows[r])); Host.Step();
			Host.TouchUp(Screen(0.99f, rows[r])); Host.Step();
			// Each row clears a quarter, giving 0.75, 0.5, 0.25 and then 0, to 3 decimals.
			Assert.Equal(1f - (r + 1) / 4f, image.GetRemainingPercentage(), 3);
			Assert.Equal(r < 3, image.enabled);   // the dirt script turns the wiping off at 10 % left
		}
	}

	[Fact]
	public void TouchStrokeOnPaintingDrawsAlongTheFinger()
	{
		Host.Reset();
		Painting painting = null;
		Host.Build(() => {
			MakeCamera();
			var go = new GameObject("Canvas");
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = Kit.Filled(64, Color.white) };
			painting = go.AddComponent<Painting>();
			painting.stamp = Kit.Filled(8, Color.red);
			go.AddComponent<FingerPainter>();
		});
		Host.Step(); Host.Step();
		// TexturePlane makes one texel one screen pixel here; the plane's corner is at the screen centre.
		Host.TouchDown(new Vector2(522, 400)); Host.Step();
		Host.TouchMove(new Vector2(546, 400)); Host.Step();
		Host.TouchMove(new Vector2(570, 400)); Host.Step();
		Host.TouchUp(new Vector2(570, 400)); Host.Step();
		var tex = (Texture2D)painting.renderer.material.mainTexture;
		for (int x = 10; x <= 58; x += 4) Assert.Equal(Color.red, tex.GetPixel(x, 16));
		// The checked white texels lie above the stroke and past its left and right ends.
		Assert.Equal(Color.white, tex.GetPixel(30, 40));
		Assert.Equal(Color.white, tex.GetPixel(5, 16));
		Assert.Equal(Color.white, tex.GetPixel(63, 16));
	}

	[Fact]
	public void TouchStrokeOnTk2dPaintingStaysInItsSpriteOfTheAtlas()
	{
		Host.Reset();
		tk2dPainting painting = null;
		Host.Build(() => {
			MakeCamera();
			var go = new GameObject("Sprite");
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = Kit.Filled(64, Color.white) };
			var sprite = go.AddComponent<tk2dSprite>();
			// One world unit square showing the lower right quarter of a 64 x 64 atlas.
			sprite.collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { new tk2dSpriteDefinition {
				positions = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
				uvs = new[] { new Vector2(0.5f, 0), new Vector2(1, 0), new Vector2(0.5f, 0.5f), new Vector2(1, 0.5f) } } } };
			painting = go.AddComponent<tk2dPainting>();
			painting.stamp = Kit.Filled(4, Color.red);
			go.AddComponent<FingerPainter>();
		});
		Host.Step(); Host.Step();
		// The touch starts at world x -0.5, outside the sprite; x 0.9 maps to texel 60.8 and y 0.5
		// to row 16.
		Host.TouchDown(Screen(-0.5f, 0.5f)); Host.Step();
		Host.TouchMove(Screen(0.9f, 0.5f)); Host.Step();
		Host.TouchUp(Screen(0.9f, 0.5f)); Host.Step();
		var tex = (Texture2D)painting.renderer.material.mainTexture;
		for (int x = 32; x <= 60; x += 4) Assert.Equal(Color.red, tex.GetPixel(x, 16));
		Assert.Equal(Color.white, tex.GetPixel(28, 16));   // left of the sprite's region: not drawn
		// Eight texels above the row, beyond the reach of the 4-texel stamp.
		Assert.Equal(Color.white, tex.GetPixel(48, 24));
	}

	[Fact]
	public void GradientColoursReachTheSkyPlaneAndItsFiller()
	{
		Host.Reset();
		HouseDayNightSky sky = null; HouseDayNightSkyGradients gradients = null; MeshFilter skyMesh = null, fillerMesh = null;
		Color top = new Color(0.125f, 0.25f, 0.875f, 1), bottom = new Color(1f, 0.625f, 0.375f, 1);
		Host.Build(() => {
			var filler = new GameObject("Filler");
			fillerMesh = filler.AddComponent<MeshFilter>();
			filler.AddComponent<GradientPlane>();
			var skyGo = new GameObject("Sky");
			skyMesh = skyGo.AddComponent<MeshFilter>();
			skyGo.AddComponent<GradientPlane>();
			sky = skyGo.AddComponent<HouseDayNightSky>();
			// The filler is linked to the sky, so setting the sky's bottom colour must also colour
			// the filler.
			sky.gradientPlaneFiller = filler.GetComponent<GradientPlane>();
			gradients = new GameObject("SkyGradients").AddComponent<HouseDayNightSkyGradients>();
			var morning = new GameObject("Morning");
			morning.transform.parent = gradients.transform;
			morning.AddComponent<MeshRenderer>();
			morning.AddComponent<MeshFilter>();
			var plane = morning.AddComponent<GradientPlane>();
			plane.topColor = top; plane.bottomColor = bottom;
			morning.AddComponent<HouseDayNightSkyGradientType>().timePeriod = HouseTimePeriod.Morning;
		});
		// As HouseDayNight.AdjustSkyColor does for the period.
		HouseDayNightSkyGradientType gradient = gradients.GetSkyGradientByType(HouseTimePeriod.Morning);
		sky.SetTopColor(gradient.GetTopColor());
		sky.SetBottomColor(gradient.GetBottomColor());
		Vector3[] vertices = skyMesh.mesh.vertices; Color[] colors = skyMesh.mesh.colors;
		Assert.Equal(4, colors.Length);
		// Vertices above y 0 take the top colour and those below take the bottom colour.
		for (int i = 0; i < vertices.Length; i++) Assert.Equal(vertices[i].y > 0 ? top : bottom, colors[i]);
		Assert.All(fillerMesh.mesh.colors, color => Assert.Equal(bottom, color));
	}
}

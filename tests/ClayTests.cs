/*
 * Tests of the clay pot in the work view, checking how touch changes the pot and how the menu's
 * reset undoes it. Dragging reshapes the mesh ring near the finger and stretches the pot's height
 * scale, a tap in color mode paints vertex colors, and a release in pattern mode stamps the chosen
 * brush. Each test calls Create first, then drives input with LeanTouch at the screen points that
 * s.OnScreen gives for heights on the pot, and reads the pot's mesh back.
 */
using System.Linq;
using Lean;
using UnityEngine;
using Xunit;

public class ClayTests : SceneTest {
	/// <summary>
	/// Fetched on every access, so asserts made after a drag see the reshaped vertices.
	/// </summary>
	Mesh mesh { get { return s.m_Pot.GetComponent<MeshFilter>().mesh; } }

	/// <summary>
	/// Presses pFromX pixels beside the point at height 1, moves sideways to pToX, then moves up by
	/// pUp before releasing; the tests read the sideways part as a change of radius and the upward
	/// part as a change of height scale.
	/// </summary>
	void Drag(float pFromX, float pToX, float pUp) {
		Vector3 at = s.OnScreen(1);
		LeanTouch.Press(new Vector2(at.x + pFromX, at.y));
		LeanTouch.Move(new Vector2(at.x + pToX, at.y));
		LeanTouch.Move(new Vector2(at.x + pToX, at.y + pUp));
		LeanTouch.Release();
	}

	[Fact]
	public void DragShapesTheRingUnderTheFingerAndResetBringsItBack() {
		Create();
		// Taken before the drag so the test can show that a ring far from the finger keeps its
		// exact radius.
		float far = Scene.Radius(mesh, 2);
		Drag(100, 150, 2000);
		// Dragging outward from +100 to +150 pixels should widen the ring at height 1 to about
		// 1.2; reset brings it back to about 1. The ring at 1.2 should widen less, to between 1.02
		// and 1.15.
		Assert.InRange(Scene.Radius(mesh, 1), 1.15f, 1.25f);
		Assert.InRange(Scene.Radius(mesh, 1.2f), 1.02f, 1.15f);
		Assert.Equal(far, Scene.Radius(mesh, 2));
		// The 2000 pixel upward move is expected to land exactly on a height scale of 2, just as
		// the downward move in the next test lands exactly on 0.5.
		Assert.Equal(2, s.m_Pot.transform.localScale.y);

		s.m_Menu.OnResetClicked();
		Scene.Run(1);
		Assert.Equal(1, s.m_Pot.transform.localScale.y);
		Assert.InRange(Scene.Radius(mesh, 1), 0.99f, 1.01f);
	}

	[Fact]
	public void DragTowardsTheAxisNarrowsWithinTheBounds() {
		Create();
		Drag(-400, -50, -2000);
		// A drag from -400 to -50 pulls toward the axis, and the radius must stop at m_MinRadius
		// to three decimals instead of passing it.
		Assert.Equal(s.m_Clay.m_MinRadius, Scene.Radius(mesh, 1), 3);
		Assert.Equal(0.5f, s.m_Pot.transform.localScale.y);
	}

	[Fact]
	public void TouchPaintsNearTheFingerAndResetClears() {
		Create();
		Open(s.m_Menu.OnColorsClicked);
		Scene.Tap(Scene.Shown(s.m_Resources.m_ColorsContentPanel)[2]);
		Color chosen = s.m_Colors[0].m_Colors[2];
		Assert.Equal(chosen, s.m_Menu.CurrentColor);
		LeanTouch.Press(s.OnScreen(1));
		LeanTouch.Release();
		// Indices of the vertices whose color equals the chosen swatch exactly.
		int[] painted = Enumerable.Range(0, mesh.colors.Length).Where(i => mesh.colors[i].Equals(chosen)).ToArray();
		// One tap must paint between 1 and 12 vertices, all with y between 0.7 and 1.3, and every
		// other vertex must stay white.
		Assert.InRange(painted.Length, 1, 12);
		Assert.All(painted, i => Assert.InRange(mesh.vertices[i].y, 0.7f, 1.3f));
		Assert.Equal(mesh.colors.Length - painted.Length, mesh.colors.Count(c => c.Equals(Color.white)));

		// A pattern is added directly so the reset can be shown to clear decals as well as colors.
		s.m_Decal.AddPattern(s.OnScreen(1));
		s.m_Menu.OnResetClicked();
		Scene.Run(0.1f);
		Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));
		Assert.Equal(0, s.Patterns());
	}

	[Fact]
	public void ReleaseStampsTheChosenBrushWhereTheCursorWas() {
		Create();
		Open(s.m_Menu.OnPatternsClicked);
		Scene.Tap(Scene.Shown(s.m_Resources.m_BrushesContentPanel)[1]);
		Assert.Same(s.m_Brushes[0].m_Brushes[1], s.m_Decal.m_Brush);
		// Holding the press for 0.1 s lets the cursor settle within 0.01 of the pot-local point
		// (0, 1.5, 0) in world space.
		LeanTouch.Press(s.OnScreen(1.5f));
		Scene.Run(0.1f);
		Transform cursor = s.m_Decal.m_Cursor.transform;
		Assert.InRange((cursor.position - s.m_Pot.transform.TransformPoint(new Vector3(0, 1.5f, 0))).magnitude, 0, 0.01f);
		LeanTouch.Release();
		Assert.Equal(1, s.Patterns());
		// The stamp is a SpriteRenderer child of the pot that shows the chosen brush, and the
		// cursor is hidden once the press is released.
		Assert.Same(s.m_Decal.m_Brush, s.m_Pot.GetComponentInChildren<SpriteRenderer>().sprite);
		Assert.False(cursor.gameObject.activeSelf);

		s.m_Menu.OnResetClicked();
		Scene.Run(0.1f);
		Assert.Equal(0, s.Patterns());
	}

	[Fact]
	public void NoTouchActsWhileTheIAPPanelIsOpen() {
		Create();
		TALTADORMenu menu = s.m_Menu;
		// The panel is shown for the second color group. A drag is then tried in color mode, in
		// deform mode and in pattern mode, and none of them may paint, stretch or stamp.
		menu.OnShowIAPPanel(s.m_Colors[1]);
		menu.m_IsColorMode = true;
		Drag(0, 50, 50);
		menu.m_IsColorMode = false;
		Drag(100, 150, 50);
		menu.m_IsDeformMode = false;
		menu.m_IsPatternMode = true;
		Drag(0, 50, 50);
		Scene.Run(0.1f);
		Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));
		Assert.Equal(1, s.m_Pot.transform.localScale.y);
		Assert.Equal(0, s.Patterns());
	}

	[Fact]
	public void MaterialToggleShowsAndBakesItsMaterialTiledByTheStretch() {
		Create();
		Open(s.m_Menu.OnMaterialsClicked);
		// The height scale is set to 1.5 before the material is picked, so the normal-map material
		// should tile 1.5 on y. The chosen material's own normal material keeps 1, which shows the
		// renderer holds a separate Material.
		s.m_Pot.transform.localScale = new Vector3(1, 1.5f, 1);
		Scene.Tap(Scene.Shown(s.m_Resources.m_MaterialsContentPanel)[1]);
		TALTADORMaterialResource.TALTADORMaterial chosen = s.m_Materials[0].m_Materials[1];
		Assert.Same(chosen.m_BakedMaterial, s.m_Pot.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Same(chosen.m_BakedMaterial, s.m_Bake.m_BakeMaterial);
		Material normal = s.m_NormalMap.sharedMaterial;
		Assert.Same(normal, s.m_Bake.m_NormalMaterial);
		Assert.NotSame(chosen.m_NormalMaterial, normal);
		Assert.Equal(1.5f, normal.GetTextureScale("_MainTex").y);
		Assert.Equal(1, chosen.m_NormalMaterial.GetTextureScale("_MainTex").y);
	}
}

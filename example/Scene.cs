// The host's part: what the Unity scene file would hold, built in code. The art is blank
// placeholders: a lathe mesh of rings for the pot, empty sprites, plain coloured materials.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Builds the whole game scene in code and keeps references to the parts the session drives and
/// inspects.
/// </summary>
public class Scene {
	public TALTADORMenu m_Menu;
	public TALTADORFade m_CameraFade;
	public GameObject m_Pot;
	public TALTADORPaintVertices m_Clay;
	public TALTADOROrbitor m_Orbitor;
	public MeshRenderer m_NormalMap;
	public TALTADORDecal m_Decal;
	public TALTADORBake m_Bake;
	public TALTADORResourceManager m_Resources;
	public TALTADORShop m_Shop;
	public TALTADORInAppPurchase m_IAP;
	public ENKIAPPanel m_IAPPanel;
	public TALTADORUnityAds m_Ads;
	public TALTADORSounds m_Sounds;
	public TALTADORSoundToggle m_SoundToggle;
	public TALTADORWinningScreen m_Winning;
	public TALTADORBackButton m_BackButton;
	public ENKUIButtonHighlight m_Highlight;
	public TALTADORInertia m_Inertia;
	public TALTADORColorResource[] m_Colors;
	public TALTADORBrushesResources[] m_Brushes;
	public TALTADORMaterialResource[] m_Materials;
	public Material m_Clay0, m_WoodBase, m_DefaultBase;

	public Scene() {
		// Everything hangs under this root, which stays inactive until the constructor's end, so
		// no component's Awake, OnEnable or Start runs before its references are filled in.
		GameObject root = Make("Scene", null);
		root.SetActive(false);

		GameObject camera = Make("Main Camera", root);
		// The tag lets Camera.main find this camera, which OnScreen, the clay and the decal code
		// all use for screen conversions.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The camera starts ten units in front of the pot, which sits at the origin, and one unit
		// up.
		camera.transform.position = new Vector3(0, 1, -10);
		m_CameraFade = camera.AddComponent<TALTADORFade>();
		GameObject photoCamera = Make("Photo Camera", root, false);
		photoCamera.AddComponent<Camera>();
		GameObject light = Make("Secondary Light", root);
		light.AddComponent<Light>().color = new Color(0.8f, 0.85f, 1f);
		light.AddComponent<TALTADORFade>();

		m_Clay0 = Mat("Clay", new Color(0.8f, 0.5f, 0.3f));
		m_Pot = Make("Pot", root);
		// The clay component's Start records these vertices and the pot's scale as the shape a
		// reset returns to.
		m_Pot.AddComponent<MeshFilter>().mesh = Lathe();
		m_Pot.AddComponent<MeshRenderer>().sharedMaterial = m_Clay0;
		m_Clay = m_Pot.AddComponent<TALTADORPaintVertices>();
		m_Clay.m_MeshObject = m_Pot;
		m_Orbitor = m_Pot.AddComponent<TALTADOROrbitor>();
		m_Orbitor.Pivot = m_Pot;
		m_Orbitor.SelfRotate = true;
		m_Orbitor.SelfAngles = new Vector3(0, 90, 0);
		// The normal map is a child of the pot, so it moves and scales with it. Patterns skips it
		// because it has no SpriteRenderer.
		m_NormalMap = Make("Normal Map", m_Pot).AddComponent<MeshRenderer>();
		m_NormalMap.sharedMaterial = Mat("Normal Map", Color.white);
		m_DefaultBase = Mat("Base", new Color(0.5f, 0.5f, 0.5f));
		m_WoodBase = Mat("Wood", new Color(0.6f, 0.4f, 0.2f));
		GameObject stand = Make("Base", root);
		stand.AddComponent<MeshRenderer>().sharedMaterial = m_DefaultBase;
		GameObject curtain = Make("Curtain", root, false);
		curtain.AddComponent<MeshRenderer>().sharedMaterial = Mat("Curtain", new Color(0.4f, 0, 0, 0));
		curtain.AddComponent<TALTADORFade>();

		// The menu is created before the item lists because Item hands m_Menu to every item
		// template.
		m_Menu = Make("Menu", root).AddComponent<TALTADORMenu>();
		m_Decal = Make("Pattern Controller", root).AddComponent<TALTADORDecal>();
		m_Decal.m_Target = m_Pot;
		// The cursor starts inactive, and UpdateBrushCursor turns it on.
		m_Decal.m_Cursor = Make("Cursor", m_Decal.gameObject, false).AddComponent<SpriteRenderer>();
		m_Bake = Make("Bake", root).AddComponent<TALTADORBake>();
		m_Ads = Make("Ads", root).AddComponent<TALTADORUnityAds>();
		m_IAP = Make("In App Purchase", root).AddComponent<TALTADORInAppPurchase>();
		GameObject sounds = Make("Sounds", root);
		sounds.AddComponent<AudioSource>();
		m_Sounds = sounds.AddComponent<TALTADORSounds>();
		m_Sounds.m_FireFX = new[] { Clip("Fire", 2), Clip("Fire Loop", 1) };
		m_Sounds.m_MusicList = new[] { Clip("Music 1", 3), Clip("Music 2", 3) };
		m_Sounds.m_ShutterSound = Clip("Shutter", 0.5f);
		// The store and the resource manager exist before any offer is made, because Offer reads
		// m_IAP and m_Resources.
		m_Resources = Make("Resource Manager", root).AddComponent<TALTADORResourceManager>();

		GameObject canvas = Make("Canvas", root);
		GameObject mainMenu = Panel("Main Menu", canvas, true);
		GameObject create = Make("Create", mainMenu);
		((RectTransform)create.transform).sizeDelta = new Vector2(300, 90);
		m_Highlight = create.AddComponent<ENKUIButtonHighlight>();
		GameObject rightMenu = Panel("Right Menu", canvas, false);
		m_BackButton = Make("Back", rightMenu).AddComponent<TALTADORBackButton>();
		m_BackButton.m_Menu = m_Menu;
		GameObject ready = Make("Ready", rightMenu);
		GameObject settings = Panel("Settings", canvas, false);
		GameObject sound = Make("Sound", settings);
		sound.AddComponent<Toggle>();
		m_SoundToggle = sound.AddComponent<TALTADORSoundToggle>();
		m_SoundToggle.m_Sound = m_Sounds;

		GameObject colors = Panel("Colors", canvas, false), patterns = Panel("Patterns", canvas, false), materials = Panel("Materials", canvas, false);
		TALTADORResourceManager res = m_Resources;
		// Each tab template sits inactive in its own Tabs object, which becomes the headers panel.
		// Shown leaves the template out, so only tabs made from it are counted.
		res.m_ColorsHeaderToggleTemplate = Tab(colors);
		res.m_ColorsHeadersPanel = res.m_ColorsHeaderToggleTemplate.transform.parent.gameObject;
		res.m_BrushesHeaderToggleTemplate = Tab(patterns);
		res.m_BrushesHeadersPanel = res.m_BrushesHeaderToggleTemplate.transform.parent.gameObject;
		res.m_MaterialsHeaderToggleTemplate = Tab(materials);
		res.m_MaterialsHeadersPanel = res.m_MaterialsHeaderToggleTemplate.transform.parent.gameObject;
		// Items likewise live under Scroll/Content, and Content becomes the content panel.
		res.m_ColorsToggleTemplate = Item<TALTADORColorToggle>(colors).gameObject;
		res.m_ColorsContentPanel = res.m_ColorsToggleTemplate.transform.parent.gameObject;
		res.m_BrushesToggleTemplate = Item<TALTADORBrushToggle>(patterns).gameObject;
		res.m_BrushesContentPanel = res.m_BrushesToggleTemplate.transform.parent.gameObject;
		// The material template also gets the normal-map renderer, the clay and the kiln.
		TALTADORMaterialToggle materialToggle = Item<TALTADORMaterialToggle>(materials);
		materialToggle.m_NormalMapRenderer = m_NormalMap;
		materialToggle.m_MeshDeformer = m_Clay;
		materialToggle.m_Bake = m_Bake;
		res.m_MaterialsToggleTemplate = materialToggle.gameObject;
		res.m_MaterialsContentPanel = materialToggle.transform.parent.gameObject;

		// For colours, brushes and materials one free group and one paid group, sold under the catalog's ids.
		m_Colors = new[] { Group<TALTADORColorResource>("Earth", null), Group<TALTADORColorResource>("Pastel", "clay.colors.pastel") };
		// In every kind, index 0 is the free group and index 1 the paid one. The session relies on
		// this to reach a locked item through the second tab and to check m_Colors[1].
		m_Colors[0].m_Colors = new[] { new Color(0.45f, 0.3f, 0.2f), new Color(0.8f, 0.4f, 0.25f), new Color(0.95f, 0.9f, 0.8f) };
		m_Colors[1].m_Colors = new[] { new Color(1f, 0.8f, 0.85f), new Color(0.75f, 1f, 0.85f), new Color(0.75f, 0.85f, 1f) };
		m_Brushes = new[] { Group<TALTADORBrushesResources>("Lines", null), Group<TALTADORBrushesResources>("Ornaments", "clay.brushes.ornaments") };
		m_Brushes[0].m_Brushes = new[] { Art("Line"), Art("Wave") };
		m_Brushes[1].m_Brushes = new[] { Art("Flower"), Art("Star") };
		m_Materials = new[] { Group<TALTADORMaterialResource>("Clays", null), Group<TALTADORMaterialResource>("Glazes", "clay.materials.glaze") };
		m_Materials[0].m_Materials = new[] { Kind("Red Clay"), Kind("White Clay") };
		m_Materials[1].m_Materials = new[] { Kind("Blue Glaze"), Kind("Gold Glaze") };
		res.m_Colors = m_Colors;
		res.m_Brushes = m_Brushes;
		res.m_Materials = m_Materials;
		// Until a brush item is chosen, the first free brush is used.
		m_Decal.m_Brush = m_Brushes[0].m_Brushes[0];

		GameObject shop = Panel("Shop", canvas, false);
		m_Shop = shop.AddComponent<TALTADORShop>();
		m_Shop.m_ScrollPanel = Make("Scroll", shop).AddComponent<ScrollRect>();
		m_Inertia = m_Shop.m_ScrollPanel.gameObject.AddComponent<TALTADORInertia>();
		m_Shop.m_ContentPanel = Make("Content", m_Shop.m_ScrollPanel.gameObject);
		// The shop's content holds an inactive offer template, built the same way as the single
		// IAP panel.
		m_Shop.m_ShopTemplatePanel = Offer(Make("Offer", m_Shop.m_ContentPanel, false)).gameObject;
		m_Shop.m_PurchaseAllButton = Make("Purchase All", shop).AddComponent<Text>();
		m_Shop.m_ResManager = m_Resources;
		m_Shop.m_IAP = m_IAP;
		m_IAPPanel = Offer(Panel("IAP Panel", canvas, false));

		GameObject results = Panel("Results", canvas, false);
		m_Winning = Make("Winning Screen", root).AddComponent<TALTADORWinningScreen>();
		// The Ready button is the only object listed for the winning screen to hide.
		m_Winning.m_ObjectsToDisable = new[] { ready };
		m_Winning.m_PhotoImageHolder = Make("Photo", results).AddComponent<Image>();
		m_Winning.m_CurtainObject = curtain;
		m_Winning.m_FadeWhitePanel = Panel("White Flash", canvas, false).GetComponent<TALTADORFade>();
		m_Winning.m_PhotoTexture = new RenderTexture(512, 512, 24);
		m_Winning.m_PhotoCamera = photoCamera.GetComponent<Camera>();
		m_Winning.m_BaseObject = stand;
		m_Winning.m_WoodBaseMat = m_WoodBase;
		m_Winning.m_DefaultBaseMat = m_DefaultBase;
		m_Winning.m_DefaultClayMat = m_Clay0;
		m_Winning.m_Deformer = m_Clay;
		m_Winning.m_ResultsPanel = results;
		m_Winning.m_MenuPanel = rightMenu;
		m_Winning.m_Camera = m_CameraFade;
		m_Winning.m_Sound = m_Sounds;
		m_Winning.m_Menu = m_Menu;

		// The work position is closer to the pot and a little higher than the camera's start at
		// (0, 1, -10).
		m_Menu.m_CameraWorkPosition = new Vector3(0, 1.2f, -6);
		m_Menu.m_CameraFade = m_CameraFade;
		m_Menu.m_IAPPanelController = m_IAPPanel;
		m_Menu.m_IAPPanel = m_IAPPanel.gameObject;
		m_Menu.m_Shop = shop;
		m_Menu.m_MeshDeformer = m_Clay;
		m_Menu.m_SecondaryLight = light;
		m_Menu.m_PatternController = m_Decal;
		m_Menu.m_ColorsPanel = colors;
		m_Menu.m_RighMenuPanel = rightMenu;
		m_Menu.m_PatternsPanel = patterns;
		m_Menu.m_MaterialsPanel = materials;
		m_Menu.m_MainMenuPanel = mainMenu;
		m_Menu.m_SettingsPanel = settings;
		m_Menu.m_ExitPanel = Panel("Exit", canvas, false);
		m_Menu.m_MorePanel = Panel("More", canvas, false);

		// As a scene loads: every active object wakes with its fields already set.
		root.SetActive(true);
	}

	/// <summary>A tap on a UI object: every click handler on it hears it, as the event system does.</summary>
	public static void Tap(GameObject pObject) {
		// Only the object's own components are reached, not its children's, and each one gets a
		// fresh event.
		foreach(IPointerClickHandler handler in pObject.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData());
	}

	/// <summary>The items a list shows: its active children, the inactive template left out.</summary>
	public static GameObject[] Shown(GameObject pContent) {
		// Only direct children are listed. activeSelf ignores the parents, so a list counts the
		// same while its panel is hidden.
		return pContent.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToArray();
	}

	public static void Run(float pSeconds) {
		// Steps fixed frames of 1/30 s while the summed time is below pSeconds. Run(0.6f) runs
		// about 18 frames.
		for(float time = 0; time < pSeconds; time += 1 / 30f) PlayerLoop.RunFrame(1 / 30f);
	}

	public Vector3 OnScreen(float pHeight) {
		// The point is on the pot's axis at a local height, so after a height stretch the same
		// pHeight maps higher on screen.
		return Camera.main.WorldToScreenPoint(m_Pot.transform.TransformPoint(new Vector3(0, pHeight, 0)));
	}

	/// <summary>The patterns stamped on the pot: its children with a SpriteRenderer.</summary>
	public int Patterns() {
		// Counts direct children only, so stamped patterns count and the normal-map child does
		// not.
		return m_Pot.transform.Cast<Transform>().Count(t => t.GetComponent<SpriteRenderer>() != null);
	}

	/// <summary>The radius of the pot's ring at a height, from its first vertex there.</summary>
	public static float Radius(Mesh pMesh, float pHeight) {
		// First throws when no vertex lies within 0.01, so pHeight must be a ring height from 0 to
		// 2.2. A ring's first vertex is at angle 0, and DeformMesh scales x and z of a whole ring
		// alike, so that vertex gives the ring's radius.
		Vector3 v = pMesh.vertices.First(p => MathF.Abs(p.y - pHeight) < 0.01f);
		return new Vector2(v.x, v.z).magnitude;
	}

	static GameObject Make(string pName, GameObject pParent, bool pActive = true) {
		var go = new GameObject(pName);
		// A null parent leaves the object at the top level. pActive sets only the object's own
		// flag, so an active child stays asleep while the root is off.
		if(pParent != null) go.transform.parent = pParent.transform;
		go.SetActive(pActive);
		return go;
	}

	static GameObject Panel(string pName, GameObject pParent, bool pActive) {
		GameObject panel = Make(pName, pParent, pActive);
		// Shown panels start at alpha 1 and hidden ones at 0.
		panel.AddComponent<CanvasGroup>().alpha = pActive ? 1 : 0;
		panel.AddComponent<TALTADORFade>();
		return panel;
	}

	static GameObject Tab(GameObject pPanel) {
		GameObject tab = Make("Tab", Make("Tabs", pPanel), false);
		tab.AddComponent<Toggle>();
		tab.AddComponent<TALTADORTabButton>();
		Make("Label", tab).AddComponent<Text>();
		return tab;
	}

	T Item<T>(GameObject pPanel) where T : TALTADORToggleBase, new() {
		GameObject item = Make("Item", Make("Content", Make("Scroll", pPanel)), false);
		// The ScrollRect goes on Scroll, the item's grandparent.
		item.transform.parent.parent.gameObject.AddComponent<ScrollRect>();
		item.AddComponent<Toggle>();
		T toggle = item.AddComponent<T>();
		toggle.m_Menu = m_Menu;
		// Every item template gets the menu and the ad service, so both must be set before Item is
		// called.
		toggle.m_Ads = m_Ads;
		Make("Background", item).AddComponent<Image>();
		return toggle;
	}

	ENKIAPPanel Offer(GameObject pPanel) {
		ENKIAPPanel offer = pPanel.AddComponent<ENKIAPPanel>();
		offer.m_Title = Make("Title", pPanel).AddComponent<Text>();
		offer.m_InfoText = Make("Info", pPanel).AddComponent<Text>();
		offer.m_Preview = Make("Preview", pPanel).AddComponent<Image>();
		offer.m_IAP = m_IAP;
		offer.m_ResManager = m_Resources;
		return offer;
	}

	static T Group<T>(string pName, string pProductID) where T : TALTADORResource, new() {
		T res = ScriptableObject.CreateInstance<T>();
		// One name serves as asset name, group name and title. A null product id marks the group
		// free with "for everyone" text, and any id gives "to unlock".
		res.name = res.m_GroupName = res.m_Title = pName;
		res.m_InfoText = pName + (pProductID == null ? " for everyone" : " to unlock");
		res.m_IsFree = pProductID == null;
		res.m_ProductID = pProductID;
		res.m_GroupPreview = Art(pName);
		return res;
	}

	static TALTADORMaterialResource.TALTADORMaterial Kind(string pName) {
		// Each material has a preview sprite and normal and baked materials, all white and told
		// apart only by name.
		return new TALTADORMaterialResource.TALTADORMaterial { m_ClayMaterialPreview = Art(pName), m_NormalMaterial = Mat(pName + " Normal", Color.white), m_BakedMaterial = Mat(pName, Color.white) };
	}

	static Sprite Art(string pName) {
		// An 8 x 8 RGB texture with no mipmaps, with its pivot at the bottom-left corner.
		Sprite sprite = Sprite.Create(new Texture2D(8, 8, TextureFormat.RGB24, false), new Rect(0, 0, 8, 8), Vector2.zero);
		sprite.name = pName;
		return sprite;
	}

	static Material Mat(string pName, Color pColor) {
		return new Material { name = pName, color = pColor };
	}

	static AudioClip Clip(string pName, float pSeconds) {
		// Clips are mono at 44,100 Hz and not streamed, so a 2-second clip has 88,200 samples.
		return AudioClip.Create(pName, (int)(pSeconds * 44100), 1, 44100, false);
	}

	/// <summary>The placeholder pot: 12 rings of 24 vertices, 2.2 high, bulging in the middle.</summary>
	static Mesh Lathe() {
		// Vertex i sits on ring i / 24 (integer division) at angle (i % 24) x 15 degrees. Ring r
		// has height 0.2r, from 0 to 2.2, and radius 0.8 + 0.2 sin(r pi/11), which is 0.8 at rings
		// 0 and 11 and about 1.0 at rings 5 and 6. Example: i = 125 is ring 5 at 75 degrees,
		// height 1, radius about 1.00.
		var vertices = new Vector3[12 * 24];
		for(int i = 0; i < vertices.Length; i++) {
			float angle = i % 24 * MathF.PI / 12, radius = 0.8f + 0.2f * MathF.Sin(i / 24 * MathF.PI / 11);
			vertices[i] = new Vector3(radius * MathF.Cos(angle), i / 24 * 0.2f, radius * MathF.Sin(angle));
		}
		// Only vertices are set, and the clay component adds the colours in its Start.
		return new Mesh { vertices = vertices };
	}
}

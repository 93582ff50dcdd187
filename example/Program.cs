// The host's part: builds the scene, runs the player loop and plays one short session the way a
// player's taps would, printing one line a step.
using System;
using System.IO;
using System.Linq;
using Lean;
using UnityEngine;

public static class Program {
	static void Main() {
		// A first start, as on a new install.
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		// The constructor wires every component while its root is inactive and activates the root
		// last, so nothing wakes with unset fields.
		var s = new Scene();
		TALTADORResourceManager res = s.m_Resources;
		// A tenth of a second is a few frames at 1/30 s, which lets Start methods run, such as the
		// clay's ring table and white colours, before the lists are counted.
		Scene.Run(0.1f);
		Say("start", "colour tabs " + Scene.Shown(res.m_ColorsHeadersPanel).Length + ", brush tabs " + Scene.Shown(res.m_BrushesHeadersPanel).Length
			+ ", material tabs " + Scene.Shown(res.m_MaterialsHeadersPanel).Length + "; colours shown " + Scene.Shown(res.m_ColorsContentPanel).Length
			+ "; shop panels " + Scene.Shown(s.m_Shop.m_ContentPanel).Length + "; store " + (s.m_IAP.IsInitialized ? "initialised" : "not initialised"));

		s.m_Menu.OnCreatClicked();
		Scene.Run(2.5f);
		Say("create", "camera at " + s.m_CameraFade.transform.position + ", right menu " + (s.m_Menu.m_RighMenuPanel.activeSelf ? "shown" : "hidden"));

		// This is the same mesh instance the clay component edits, so later reads see its
		// deformation and paint.
		Mesh mesh = s.m_Pot.GetComponent<MeshFilter>().mesh;
		Vector3 side = s.OnScreen(1);
		// Height 1 is ring 5 of the lathe (5 x 0.2), whose radius starts at 0.8 + 0.2 sin(5pi/11),
		// about 1.00.
		float before = Scene.Radius(mesh, 1);
		// The press is 120 px right of the axis at ring 5's screen height, then the finger moves
		// 50 px right and 60 px up. Traced through DeformMesh: the outward step adds 50 x 0.004 =
		// 0.2 to ring 5's radius, with two thirds and one third of that on its neighbours. The
		// upward step adds 60 x 0.004 = 0.24 to the height scale.
		LeanTouch.Press(new Vector2(side.x + 120, side.y));
		LeanTouch.Move(new Vector2(side.x + 170, side.y));
		LeanTouch.Move(new Vector2(side.x + 170, side.y + 60));
		// Because the finger moved, Release raises OnFingerUp but no tap.
		LeanTouch.Release();
		Say("shape", "ring at height 1: radius " + before.ToString("0.00") + " -> " + Scene.Radius(mesh, 1).ToString("0.00") + "; height scale " + s.m_Pot.transform.localScale.y.ToString("0.00"));

		s.m_Menu.OnColorsClicked();
		Scene.Run(1.5f);
		// This taps the second item of the free Earth group, whose toggle sets the menu's current
		// colour to that group's colour at its index.
		Scene.Tap(Scene.Shown(res.m_ColorsContentPanel)[1]);
		// A press and release with no move counts as a tap. If it reaches ColorMesh, the
		// camera-facing vertices within 60 screen pixels of the axis at height 1 take the current
		// colour.
		LeanTouch.Press(s.OnScreen(1));
		LeanTouch.Release();
		Say("colour", "current " + s.m_Menu.CurrentColor + "; painted vertices " + mesh.colors.Count(c => c.Equals(s.m_Menu.CurrentColor)) + " of " + mesh.colors.Length);

		// The second tab is the paid Pastel group, and its first item is still locked because the
		// prefs were wiped.
		Scene.Tap(Scene.Shown(res.m_ColorsHeadersPanel)[1]);
		Scene.Run(0.1f);
		GameObject locked = Scene.Shown(res.m_ColorsContentPanel)[0];
		Scene.Tap(locked);
		Scene.Run(0.6f);
		s.m_IAPPanel.OnBuyClicked();
		// Advertisement.finishVideos is never set here, so Show reports Skipped and the callback
		// returns before storing the item's id.
		s.m_Ads.ShowRewardedVideo(s.m_Colors[1].m_ProductID + "_0");
		Scene.Run(0.1f);
		// Locked means the item's toggle is not interactable.
		Say("locked item", "IAP panel '" + s.m_IAPPanel.m_Title.text + "'; after a declined purchase and a skipped video the item is " + (Locked(locked) ? "still locked" : "unlocked"));
		s.m_Menu.OnCloseIAPPanel();
		s.m_Menu.OnCloseColorsPanel();
		Scene.Run(1.5f);

		s.m_Menu.OnPatternsClicked();
		Scene.Run(1.5f);
		Scene.Tap(Scene.Shown(res.m_BrushesContentPanel)[1]);
		// Frames run while the finger is held so the cursor can follow it before the release.
		LeanTouch.Press(s.OnScreen(1.5f));
		Scene.Run(0.1f);
		LeanTouch.Release();
		Say("pattern", "brush " + s.m_Decal.m_Brush.name + ", cursor followed to " + s.m_Decal.m_Cursor.transform.position + "; patterns on the pot "
			+ s.Patterns());
		s.m_Menu.OnClosePatternsPanel();
		Scene.Run(1.5f);

		s.m_Menu.OnMaterialsClicked();
		Scene.Run(1.5f);
		Scene.Tap(Scene.Shown(res.m_MaterialsContentPanel)[1]);
		Say("material", "pot shows " + s.m_Pot.GetComponent<MeshRenderer>().sharedMaterial.name + ", bake " + s.m_Bake.m_BakeMaterial.name + " / " + s.m_Bake.m_NormalMaterial.name
			+ ", normal map tiling " + s.m_NormalMap.sharedMaterial.GetTextureScale("_MainTex"));
		s.m_Menu.OnCloseMaterialsPanel();
		Scene.Run(1.5f);

		s.m_Winning.OnReadyClicked();
		Scene.Run(3);
		Sprite photo = s.m_Winning.m_PhotoImageHolder.sprite;
		Say("ready", "photo " + photo.texture.width + "x" + photo.texture.height + ", results " + (s.m_Winning.m_ResultsPanel.activeSelf ? "shown" : "hidden")
			+ ", curtain " + (s.m_Winning.m_CurtainObject.activeSelf ? "shown" : "hidden") + ", base " + s.m_Winning.m_BaseObject.GetComponent<MeshRenderer>().sharedMaterial.name);

		s.m_Winning.ShareCurrentImage();
		// FileInfo.Length throws if ShareCurrentImage left no temp.png in the persistent data
		// folder.
		string png = Path.Combine(Application.persistentDataPath, "temp.png");
		Say("share", png + " written, " + new FileInfo(png).Length + " bytes");

		// Leaving the results takes the winning screen's call and then the menu's. The report then
		// checks that shape, paint, patterns and materials are back to their defaults.
		s.m_Winning.OnBackToMenu();
		s.m_Menu.OnBackToMenuFromWinningScreen();
		Scene.Run(2.5f);
		Say("back", "height scale " + s.m_Pot.transform.localScale.y.ToString("0.00") + ", white vertices " + mesh.colors.Count(c => c.Equals(Color.white)) + " of " + mesh.colors.Length
			+ ", patterns " + s.Patterns() + ", pot " + s.m_Pot.GetComponent<MeshRenderer>().sharedMaterial.name
			+ ", base " + s.m_Winning.m_BaseObject.GetComponent<MeshRenderer>().sharedMaterial.name + ", main menu " + (s.m_Menu.m_MainMenuPanel.activeSelf ? "shown" : "hidden"));

		s.m_Menu.OnOpenShop();
		Scene.Run(0.6f);
		// An offer rebuilds its list only on a completed purchase of its id or of all products, so
		// a declined request leaves m_Colors[1] locked.
		s.m_Shop.m_IAP.BuyAllProducts();
		Say("shop", string.Join(", ", Scene.Shown(s.m_Shop.m_ContentPanel).Select(g => g.GetComponent<ENKIAPPanel>().m_Title.text)) + "; '" + s.m_Shop.m_PurchaseAllButton.text
			+ "' declined: " + (s.m_Colors[1].IsLocked ? "still locked" : "unlocked"));
		s.m_Menu.OnCloseShop();
		Scene.Run(0.6f);

		s.m_Menu.OnOpenSettings();
		Scene.Run(0.6f);
		Scene.Tap(s.m_SoundToggle.gameObject);
		// The toggle's new state is read both from the sounds component and from the "Sound" pref.
		Say("settings", "sound " + (s.m_Sounds.AllowSound ? "on" : "off") + ", saved as " + PlayerPrefs.GetInt("Sound"));
		s.m_Menu.OnCloseSettings();
		Scene.Run(0.6f);

		// Each Escape press is followed by frames so an update can see the key: the first should
		// open the exit prompt and the second should close it.
		Input.PressKey(KeyCode.Escape);
		Scene.Run(0.6f);
		bool opened = s.m_Menu.m_ExitPanel.activeSelf;
		Input.PressKey(KeyCode.Escape);
		Scene.Run(0.6f);
		Say("escape", "exit prompt " + (opened ? "opened" : "not opened") + ", then " + (s.m_Menu.m_ExitPanel.activeSelf ? "still open" : "closed"));

		s.m_Menu.OnExitApplication();
		while(!PlayerLoop.quitting) PlayerLoop.RunFrame(1 / 30f);
		Say("exit", "the application quit and the loop stopped");
	}

	/// <summary>
	/// Prints one step as "step: result".
	/// </summary>
	static void Say(string pStep, string pResult) {
		Console.WriteLine(pStep + ": " + pResult);
	}

	static bool Locked(GameObject pItem) {
		return !pItem.GetComponent<UnityEngine.UI.Toggle>().interactable;
	}

}

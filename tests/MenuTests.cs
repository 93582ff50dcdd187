/*
 * Tests of the menu flow: fades and camera moves, panels opening and closing, Escape handling, the
 * Create and Back camera transitions, and the finish flow that takes a photo, shares it and
 * returns to the menu. Console output is captured with Logged so the analytics and link-opening
 * lines can be checked as text.
 */
using System.IO;
using Lean;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {
	[Fact]
	public void FadesAndMovesReachTheirTarget() {
		GameObject panel = s.m_Menu.m_MorePanel;
		panel.SetActive(true);
		// The panel's CanvasGroup alpha, the light color and the camera position each get a 0.5 s
		// tween, and a 1 s run covers all three.
		panel.GetComponent<TALTADORFade>().Fade(1, 0.5f);
		Light light = s.m_Menu.m_SecondaryLight.GetComponent<Light>();
		light.GetComponent<TALTADORFade>().Fade(new Color(1, 0, 0), 0.5f);
		s.m_CameraFade.MoveTo(new Vector3(3, 2, 1), 0.5f);
		Scene.Run(1);
		Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(new Color(1, 0, 0), light.color);
		Assert.Equal(new Vector3(3, 2, 1), s.m_CameraFade.transform.position);
	}

	[Fact]
	public void OnCompleteIsCalledOnceAndNotWhenDisabledFirst() {
		GameObject[] panels = { s.m_Menu.m_MorePanel, s.m_Menu.m_SettingsPanel };
		int[] completed = new int[2];
		for(int i = 0; i < 2; i++) {
			// A copy of the loop index, so each callback counts its own slot instead of sharing
			// the loop variable.
			int panel = i;
			panels[i].SetActive(true);
			panels[i].GetComponent<TALTADORFade>().Fade(1, 0.5f).OnComplete = () => completed[panel]++;
		}
		Scene.Run(0.2f);
		// Turning the second panel off and on mid-fade means its callback must never run, while
		// the first panel's callback runs exactly once, giving {1, 0}.
		panels[1].SetActive(false);
		panels[1].SetActive(true);
		Scene.Run(1);
		Assert.Equal(new[] { 1, 0 }, completed);
	}

	[Fact]
	public void MainMenuPanelsOpenCloseAndLog() {
		TALTADORMenu menu = s.m_Menu;
		int rated = 0;
		// The event is static, so the handler is removed afterwards to keep later tests from
		// counting it.
		System.Action rate = () => rated++;
		TALTADORMenu.OnRateButtonClicked += rate;
		string log = Logged(() => {
			Open(menu.OnOpenSettings);
			Assert.True(menu.m_SettingsPanel.activeSelf);
			Open(menu.OnCloseSettings);
			Open(menu.OnOpenMore);
			Open(menu.OnCloseMore);
			Open(menu.OnOpenShop);
			Assert.True(menu.m_Shop.activeSelf);
			Open(menu.OnCloseShop);
			menu.OpenRateButton();
			menu.OpenTroublesLandLink();
			menu.OpenLink("https://example.com/pottery");
		});
		TALTADORMenu.OnRateButtonClicked -= rate;
		Assert.False(menu.m_SettingsPanel.activeSelf || menu.m_MorePanel.activeSelf || menu.m_Shop.activeSelf);
		Assert.Equal(1, rated);
		Assert.Contains("MoreButtonClicked", log);
		Assert.Contains("RateButtonClicked", log);
		Assert.Contains("ClickOnHouseAd App=Troubles land", log);
		Assert.Contains("OpenURL https://example.com/pottery", log);

		// On the main menu, the first Escape opens the exit panel and the second closes it; each
		// is given 0.6 s to act.
		Input.PressKey(KeyCode.Escape);
		Scene.Run(0.6f);
		Assert.True(menu.m_ExitPanel.activeSelf);
		Input.PressKey(KeyCode.Escape);
		Scene.Run(0.6f);
		Assert.False(menu.m_ExitPanel.activeSelf);
		menu.OnExitApplication();
		Assert.True(PlayerLoop.quitting);
	}

	[Fact]
	public void EscapeActsOnlyOnTheMainMenu() {
		Open(s.m_Menu.OnOpenSettings);
		Input.PressKey(KeyCode.Escape);
		Scene.Run(0.6f);
		Assert.False(s.m_Menu.m_ExitPanel.activeSelf);
	}

	[Fact]
	public void CreateAndBackMoveTheCameraAndSwapMenus() {
		// Create must log the analytics start, put the camera at m_CameraWorkPosition and swap the
		// main menu for the right-hand menu.
		Assert.Contains("Analytics Start", Logged(Create));
		Assert.Equal(s.m_Menu.m_CameraWorkPosition, s.m_CameraFade.transform.position);
		Assert.False(s.m_Menu.m_MainMenuPanel.activeSelf);
		Assert.True(s.m_Menu.m_RighMenuPanel.activeSelf);

		Scene.Tap(s.m_BackButton.gameObject);
		// The static transit flag is set as soon as the button is tapped. After 2.5 s the camera
		// is at (0, 1, -10) and the flag is cleared again.
		Assert.True(TALTADORBackButton.m_IsInTransite);
		Scene.Run(2.5f);
		Assert.Equal(new Vector3(0, 1, -10), s.m_CameraFade.transform.position);
		Assert.True(s.m_Menu.m_MainMenuPanel.activeSelf);
		Assert.False(s.m_Menu.m_RighMenuPanel.activeSelf);
		Assert.False(TALTADORBackButton.m_IsInTransite);
	}

	[Fact]
	public void BackIsIgnoredInTransitAndCreateOutOfDeformModeTakesTheBakeLight() {
		Create();
		// With the static flag forced on, the tap is ignored and the camera stays put; the base
		// constructor clears the flag for the other tests.
		TALTADORBackButton.m_IsInTransite = true;
		Scene.Tap(s.m_BackButton.gameObject);
		Scene.Run(2.5f);
		Assert.Equal(s.m_Menu.m_CameraWorkPosition, s.m_CameraFade.transform.position);

		// Calling Create again while out of deform mode gives the secondary light the bake's
		// m_NewLightColor.
		s.m_Menu.m_IsDeformMode = false;
		s.m_Menu.OnCreatClicked();
		Scene.Run(1);
		Assert.Equal(s.m_Bake.m_NewLightColor, s.m_Menu.m_SecondaryLight.GetComponent<Light>().color);
	}

	[Fact]
	public void ReadyTakesThePhotoAndShareWritesIt() {
		Create();
		// A drag plus a pattern give the pot changes that the return to the menu must undo.
		LeanTouch.Press(s.OnScreen(1));
		LeanTouch.Move(s.OnScreen(1.5f));
		LeanTouch.Release();
		s.m_Decal.AddPattern(s.OnScreen(1));
		TALTADORWinningScreen win = s.m_Winning;
		win.OnReadyClicked();
		// The shutter sound plays at once. After 3 s there is a 512-wide photo, the results panel
		// and curtain are shown, and the base uses the wood material.
		Assert.True(s.m_Sounds.GetComponent<AudioSource>().isPlaying);
		Scene.Run(3);
		Assert.Equal(512, win.m_PhotoImageHolder.sprite.texture.width);
		Assert.True(win.m_ResultsPanel.activeSelf && win.m_CurtainObject.activeSelf);
		Assert.Same(s.m_WoodBase, win.m_BaseObject.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.False(TALTADORWinningScreen.IsInTransite);

		// The file is deleted first, so finding 0x89, the first byte of the PNG signature, proves
		// that sharing wrote a PNG.
		string path = Path.Combine(Application.persistentDataPath, "temp.png");
		File.Delete(path);
		Assert.Contains("NativeShare", Logged(win.ShareCurrentImage));
		Assert.Equal(0x89, File.ReadAllBytes(path)[0]);

		// Going back must hide the results, restore the clay and base materials, reset the height
		// scale to 1, leave the pot with a single child and turn deform mode back on.
		win.OnBackToMenu();
		s.m_Menu.OnBackToMenuFromWinningScreen();
		Scene.Run(2.5f);
		Assert.False(win.m_ResultsPanel.activeSelf || win.m_CurtainObject.activeSelf);
		Assert.Same(s.m_Clay0, s.m_Pot.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Same(s.m_DefaultBase, win.m_BaseObject.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Equal(1, s.m_Pot.transform.localScale.y);
		Assert.Single(s.m_Pot.transform);
		Assert.True(s.m_Menu.m_IsDeformMode);
	}

	[Fact]
	public void ReadyIsIgnoredOnTheMainMenu() {
		// Without Create, Ready does nothing: no results panel and no photo sprite.
		s.m_Winning.OnReadyClicked();
		Scene.Run(3);
		Assert.False(s.m_Winning.m_ResultsPanel.activeSelf);
		Assert.Null(s.m_Winning.m_PhotoImageHolder.sprite);
	}
}

/*
 * Runs the menu screens and routes touch input for the editor. Panels are switched by fading one
 * out with TALTADORFade and, in its OnComplete, deactivating it and then activating and fading in
 * the next, so each swap takes two fade durations. The mode flags decide where Lean touch events
 * go: colour mode paints, deform mode reshapes the mesh and pattern mode places patterns, and an
 * active IAP panel blocks all three. m_IsOnMainMenu gates the Escape key, and the camera moves
 * between the position captured in Start and m_CameraWorkPosition.
 */
using UnityEngine;
using Lean;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class TALTADORMenu : MonoBehaviour {
	/// <summary>
	/// No handler here sets more than one of these three flags true.
	/// </summary>
	public bool m_IsDeformMode = true;
	public Vector3 m_CameraWorkPosition;
	public TALTADORFade m_CameraFade;
	public float m_CameraMoveDuration = 2f;
	public ENKIAPPanel m_IAPPanelController;
	public GameObject m_IAPPanel;
	public GameObject m_Shop;

	public TALTADORPaintVertices m_MeshDeformer;
	public float m_FadeDuration = 0.5f;
	public GameObject m_SecondaryLight;
	public TALTADORDecal m_PatternController;

	public static event Action OnRateButtonClicked;

	/// <summary>
	/// Only the Escape handling in Update reads this. Opening settings, shop or more sets it false,
	/// and their close handlers set it back to true.
	/// </summary>
	public bool m_IsOnMainMenu = true; 

	public bool m_IsColorMode;
	public bool m_IsPatternMode;

	public GameObject m_ColorsPanel;
	public GameObject m_RighMenuPanel;
	public GameObject m_PatternsPanel;
	public GameObject m_MaterialsPanel;
	public GameObject m_MainMenuPanel;
	public GameObject m_SettingsPanel;
	public GameObject m_ExitPanel;
	public GameObject m_MorePanel;
	/// <summary>
	/// Stays true from the moment the exit panel opens until its fade-out finishes, so Escape
	/// during that fade calls OnCloseExitPanel again and restarts the fade.
	/// </summary>
	private bool m_IsExitPanel;

	public UnityEvent OnToMenuTransitionCompleteEvent;
	public UnityEvent OnToCreateTransitionCompleteEvent;

	private Vector3 m_CameraStartPosition;
	public Color m_CurrentColor;
	public Color CurrentColor {
		get{ return m_CurrentColor; }
		set { m_CurrentColor = value;}
	}
	private Color m_OriginalSecondaryLightColor;

	public void OnOpenSettings() {
		m_IsOnMainMenu = false;
		// The panel is activated before Fade because Unity cannot start a coroutine on an inactive
		// GameObject.
		m_SettingsPanel.SetActive(true);
		m_SettingsPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
	}

	public void OnCloseSettings() {
		m_IsOnMainMenu = true;
		var fade = m_SettingsPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		// OnComplete is set after Fade because Fade clears it. Deactivating in the callback lets
		// the fade-out finish visibly first.
		fade.OnComplete = () => {
			m_SettingsPanel.SetActive(false);
		};
	}

	public void OnOpenShop() {
		m_IsOnMainMenu = false;
		m_Shop.SetActive(true);
		m_Shop.GetComponent<TALTADORShop>().ReInitShop();
		m_Shop.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
	}

	public void OnOpenMore() {
		m_IsOnMainMenu = false;
		m_MorePanel.SetActive(true);
		m_MorePanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
		TALTADORAnalytics.LogMoreButtonClicked();
	}

	public void OpenRateButton() {
		TALTADORAnalytics.LogRateButtonClicked();
		if(OnRateButtonClicked != null) OnRateButtonClicked();
	}
	
	public void OnCloseMore() {
		m_IsOnMainMenu = true;
		var fade = m_MorePanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		fade.OnComplete = () => {
			m_MorePanel.SetActive(false);
		};
	}

	public void OnCloseShop() {
		m_IsOnMainMenu = true;

		var fade = m_Shop.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		fade.OnComplete = () => {
			m_Shop.SetActive(false);
		};
	}

	public void OnCloseIAPPanel() {

		var fade = m_IAPPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		fade.OnComplete = () => {
			m_IAPPanel.SetActive(false);
		};
	}
	
	public void OnShowIAPPanel(TALTADORResource res) {
		m_IAPPanel.SetActive(true);
		m_IAPPanelController.InitPanel(res);
		m_IAPPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
	}

	void Start () {
		// Assigning with = replaces any handlers already on these static LeanTouch delegates.
		LeanTouch.OnDrag = OnDrag;
		LeanTouch.OnFingerUp = OnFingerUp;
		LeanTouch.OnFingerTap = OnFingerTap;
		LeanTouch.OnFingerDown = OnFingerDown;
	
		// Both back-to-menu handlers restore the light colour and camera position captured here,
		// so Start must run before either of them.
		m_OriginalSecondaryLightColor = m_SecondaryLight.GetComponent<Light>().color;
		m_Shop.GetComponent<TALTADORShop>().InitShop();
		m_CameraStartPosition = m_CameraFade.transform.position;
	}

	void OnFingerDown(LeanFinger f) {
		// Painting on finger down as well as on drag lets a single tap colour a spot.
		if( !m_IAPPanel.activeSelf && m_IsColorMode) {
			m_MeshDeformer.ColorMesh(f.ScreenPosition , m_CurrentColor);
		}
		
	}

	void OnFingerTap(LeanFinger f)
	{
	}

	public void OnToCreateTransitionComplete() {
		if(OnToCreateTransitionCompleteEvent != null) OnToCreateTransitionCompleteEvent.Invoke();
	}

	public void OnToMenuTransitionComplete() {
		if(OnToMenuTransitionCompleteEvent != null) OnToMenuTransitionCompleteEvent.Invoke();
	}

	public void OnBackToMenuFromWinningScreen() {
		m_CameraFade.MoveTo(m_CameraStartPosition , m_CameraMoveDuration);
		m_IsOnMainMenu = true;

		m_SecondaryLight.GetComponent<TALTADORFade>().Fade(m_OriginalSecondaryLightColor , m_FadeDuration);
		m_MainMenuPanel.SetActive(true);
		var fade = m_MainMenuPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);

		// The mesh, pattern and colour resets wait until the main menu has fully faded in.
		fade.OnComplete = () => {
			m_MeshDeformer.FastResetVertices();
			m_PatternController.ClearAll();
			m_MeshDeformer.ClearColors();
		};

		m_IsPatternMode = false;
		m_IsColorMode = false;
		// Returning here re-enters deform mode, so the next OnCreatClicked logs a start instead of
		// fading the light.
		m_IsDeformMode = true;

	}

	public void OpenTroublesLandLink() {
		LogLinkEvent("Troubles land");
	}

	public void LogLinkEvent(string pAppName) {
		TALTADORAnalytics.LogClickOnHouseAd(pAppName);
	}

	public void OpenLink(string pLink) {
		Application.OpenURL(pLink);
	}


	public void OnBackToMenu() {
		
		var cameraFade = m_CameraFade.MoveTo(m_CameraStartPosition , m_CameraMoveDuration);
		cameraFade.OnComplete = () => {
		};
		m_IsOnMainMenu = true;
		m_SecondaryLight.GetComponent<TALTADORFade>().Fade(m_OriginalSecondaryLightColor , m_FadeDuration);
		m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		// The back-button transit flag is cleared only once the right menu is gone and the main
		// menu fade has begun.
		m_RighMenuPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_RighMenuPanel.SetActive(false);
			m_MainMenuPanel.SetActive(true);
			m_MainMenuPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
			TALTADORBackButton.m_IsInTransite = false;
		};
	}

	public void OnCreatClicked() {
	
		m_IsOnMainMenu = false;
		// Outside deform mode, the secondary light fades to the colour held by the scene's
		// TALTADORBake, which is searched for on each click.
		if(!m_IsDeformMode) {
			m_SecondaryLight.GetComponent<TALTADORFade>().Fade(FindObjectOfType<TALTADORBake>().m_NewLightColor , m_FadeDuration);
		}
		else TALTADORAnalytics.LogStart();

		m_CameraFade.MoveTo(m_CameraWorkPosition, m_CameraMoveDuration);

		m_MainMenuPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		m_MainMenuPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_MainMenuPanel.SetActive(false);
			m_RighMenuPanel.SetActive(true);
			m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
		};

	}

	public void OnResetClicked() {
		// Deform mode undoes shape edits. Every other mode clears patterns and colours but keeps
		// the shape.
		if(m_IsDeformMode) m_MeshDeformer.ResetVertices();
		else {
			m_PatternController.ClearAll();
			m_MeshDeformer.ClearColors();
		}
		

	}

	public void OnPatternsClicked() {
		m_IsColorMode = false;
		m_IsDeformMode = false;
		m_IsPatternMode = true;

		// The right menu and a tool panel are never faded in together. The tool panel is activated
		// only in the fade-out callback, and its close handler reverses the order.
		m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		m_RighMenuPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_PatternsPanel.SetActive(true);
			m_PatternsPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
			m_RighMenuPanel.SetActive(false);
		};
	}

	public void OnClosePatternsPanel() {
		// Closing a tool panel clears all three flags, deform included, so touches do nothing
		// while the right menu shows.
		m_IsColorMode = false;
		m_IsDeformMode = false;
		m_IsPatternMode = false;

		m_PatternsPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		m_PatternsPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_PatternsPanel.SetActive(false);
			m_RighMenuPanel.SetActive(true);
			m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
		};

	}

	public void OnMaterialsClicked() {
		m_IsColorMode = false;
		m_IsDeformMode = false;
		m_IsPatternMode = false;

		m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		m_RighMenuPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_MaterialsPanel.SetActive(true);
			m_MaterialsPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
			m_RighMenuPanel.SetActive(false);
		};
	}

	public void OnCloseMaterialsPanel() {
		m_IsColorMode = false;
		m_IsDeformMode = false;
		m_IsPatternMode = false;
		
		m_MaterialsPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		m_MaterialsPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_MaterialsPanel.SetActive(false);
			m_RighMenuPanel.SetActive(true);
			m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
		};
		
	}

	public void OnColorsClicked() {
		m_IsColorMode = true;
		m_IsDeformMode = false;
		m_IsPatternMode = false;
	
		m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		m_RighMenuPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_ColorsPanel.SetActive(true);
			m_ColorsPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
			m_RighMenuPanel.SetActive(false);
		};
	}

	public void OnCloseColorsPanel() {
		m_IsColorMode = false;
		m_IsDeformMode = false;
		m_IsPatternMode = false;
		
		m_ColorsPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		m_ColorsPanel.GetComponent<TALTADORFade>().OnComplete = () => {
			m_ColorsPanel.SetActive(false);
			m_RighMenuPanel.SetActive(true);
			m_RighMenuPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
		};
		
	}

	void OnFingerUp(LeanFinger f) {
		// The deformer is told of every release, whatever the mode and whether or not the IAP
		// panel is open.
		m_MeshDeformer.OnFingerUP();
		if( !m_IAPPanel.activeSelf && m_IsPatternMode) {
			m_PatternController.AddPattern(f.ScreenPosition);
		}
	}

	public void OnCloseExitPanel() {
		var fade = m_ExitPanel.GetComponent<TALTADORFade>().Fade(0 , m_FadeDuration);
		fade.OnComplete = () => {
			m_IsExitPanel = false;
			m_ExitPanel.SetActive(false);
		};
	}

	public void OnExitApplication() {
		Application.Quit();
	}

	void OnDrag(Vector2 delta) {

		if( !m_IAPPanel.activeSelf ) {
		
			if(m_IsColorMode) {
				// Colour mode paints at the first finger's screen position and ignores delta,
				// while deform mode uses only delta. Colour wins if both flags are set.
				m_MeshDeformer.ColorMesh(LeanTouch.Fingers[0].ScreenPosition , m_CurrentColor);
			}
			else if(m_IsDeformMode) {
				
				m_MeshDeformer.DeformMesh(delta);
			}
		}
		
	}

	void Update() {

		// The pattern cursor follows the first finger while it is held in pattern mode.
		if(m_IsPatternMode && LeanTouch.Fingers.Count > 0 && !m_IAPPanel.activeSelf 
		   && !LeanTouch.Fingers[0].Up) {
			m_PatternController.UpdateBrushCursor(LeanTouch.Fingers[0].ScreenPosition);
		}



		if(Input.GetKeyUp(KeyCode.Escape)) {
		
			// Escape acts only on the main menu: the first press opens the exit panel and the next
			// closes it.
			if(m_IsOnMainMenu) {
				if(!m_IsExitPanel) {
					m_IsExitPanel = true;
					m_ExitPanel.SetActive(true);
					m_ExitPanel.GetComponent<TALTADORFade>().Fade(1 , m_FadeDuration);
				}
				else OnCloseExitPanel();
			}
		}	
	}
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Back to the main menu; a click while the way back is still running is ignored. The menu clears
/// m_IsInTransite once the main menu shows again.
/// </summary>
public class TALTADORBackButton : MonoBehaviour, IPointerClickHandler {
	public static bool m_IsInTransite;

	public TALTADORMenu m_Menu;

	public void OnPointerClick(PointerEventData eventData) {
		if(m_IsInTransite) return;
		m_IsInTransite = true;
		m_Menu.OnBackToMenu();
	}
}

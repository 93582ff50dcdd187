/*
 * When checked, sets the menu's current colour to the colour at this toggle's index in its group.
 */
using UnityEngine;

public class TALTADORColorToggle : TALTADORToggleBase {

	protected override void OnChecked() {
		TALTADORColorResource colors = m_Resource as TALTADORColorResource;
		m_Menu.CurrentColor = colors.m_Colors[m_Index];
	}
}

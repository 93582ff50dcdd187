/*
 * When checked, makes the brush at this toggle's index in its group the pattern controller's
 * brush.
 */
using UnityEngine;

public class TALTADORBrushToggle : TALTADORToggleBase {

	protected override void OnChecked() {
		TALTADORBrushesResources brushes = m_Resource as TALTADORBrushesResources;
		m_Menu.m_PatternController.m_Brush = brushes.m_Brushes[m_Index];
	}
}

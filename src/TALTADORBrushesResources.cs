/*
 * A resource group whose items are the brush sprites that patterns are stamped with.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Brushes Object", menuName = "Pottery Resource/Create Brushes", order = 3)]
public class TALTADORBrushesResources:TALTADORResource
{
	public Sprite[] m_Brushes;
}

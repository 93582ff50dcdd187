/*
 * A resource group whose items are the paint colours for the pot.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Color Object", menuName = "Pottery Resource/Create Colors", order = 2)]
public class TALTADORColorResource:TALTADORResource
{
	public Color[] m_Colors;
}

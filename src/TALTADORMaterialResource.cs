/*
 * Asset type for a purchasable group of clay materials, each pairing a preview sprite with a
 * normal and a baked material.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Material Object", menuName = "Pottery Resource/Create Material", order = 1)]
public class TALTADORMaterialResource:TALTADORResource
{
  [System.Serializable]
  public class TALTADORMaterial
	{
		public Sprite m_ClayMaterialPreview;
		public Material m_NormalMaterial;
		public Material m_BakedMaterial;
	}

	public TALTADORMaterial[] m_Materials;
}

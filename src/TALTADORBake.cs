using UnityEngine;

/// <summary>
/// Holds what the kiln uses: the chosen baked and normal-map materials and the light colour out of
/// deform mode.
/// </summary>
public class TALTADORBake : MonoBehaviour {
	public Material m_BakeMaterial;
	public Material m_NormalMaterial;
	public Color m_NewLightColor = new Color(1f, 0.6f, 0.3f);
}

/*
 * Applies the chosen material set: the baked material goes to the mesh deformer and bake step, and
 * a fresh copy of the normal material goes to m_NormalMapRenderer and bake; m_Resource must be a
 * TALTADORMaterialResource.
 */
using UnityEngine;
using UnityEngine.UI;

public class TALTADORMaterialToggle : TALTADORToggleBase {
	public MeshRenderer m_NormalMapRenderer;
	public TALTADORPaintVertices m_MeshDeformer;
	public TALTADORBake m_Bake;
	

	protected override void Start() {
		base.Start();
	}

	protected override void OnChecked() {
		TALTADORMaterialResource mat = m_Resource as TALTADORMaterialResource;
		m_MeshDeformer.SetMaterial(mat.m_Materials[m_Index].m_BakedMaterial);
		m_Bake.m_BakeMaterial = mat.m_Materials[m_Index].m_BakedMaterial;

		m_NormalMapRenderer.material = Object.Instantiate(mat.m_Materials[m_Index].m_NormalMaterial);
		m_Bake.m_NormalMaterial = m_NormalMapRenderer.sharedMaterial;
		// Vertical tiling scales with the mesh's current y scale over its original, e.g. tiling 1
		// at scale 2 versus 1 gives 2.
		m_NormalMapRenderer.sharedMaterial.SetTextureScale("_MainTex" , new Vector2(m_NormalMapRenderer.sharedMaterial.GetTextureScale("_MainTex").x , m_NormalMapRenderer.sharedMaterial.GetTextureScale("_MainTex").y * m_MeshDeformer.m_MeshObject.transform.localScale.y / m_MeshDeformer.OriginalMeshScale.y));
	}
}

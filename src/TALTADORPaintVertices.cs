using UnityEngine;
using Lean;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The clay on the wheel. A drag shapes the ring of vertices under the finger and stretches the pot,
/// a touch paints the vertex colours near the finger, and a reset brings the original shape back.
/// </summary>
public class TALTADORPaintVertices : MonoBehaviour {
	public GameObject m_MeshObject;
	public float m_MinRadius = 0.3f;
	public float m_MaxRadius = 1.6f;
	/// <summary>
	/// The pot's height stretch stays between these factors of OriginalMeshScale.y.
	/// </summary>
	public float m_MinHeight = 0.5f;
	public float m_MaxHeight = 2f;
	/// <summary>
	/// Mesh units of radius and of scale per pixel dragged.
	/// </summary>
	public float m_DeformSpeed = 0.004f;
	public float m_StretchSpeed = 0.004f;
	/// <summary>
	/// Rings on each side of the one under the finger that follow it, less the further they are.
	/// </summary>
	public int m_NeighbourRings = 2;
	public float m_BrushRadius = 60f;
	public float m_ResetDuration = 0.5f;

	public Vector3 OriginalMeshScale { get; private set; }

	private Mesh m_Mesh;
	private Vector3[] m_OriginalVertices;
	private List<float> m_RingHeights = new List<float>();
	private int m_Ring = -1;

	void Start() {
		m_Mesh = m_MeshObject.GetComponent<MeshFilter>().mesh;
		m_OriginalVertices = m_Mesh.vertices;
		OriginalMeshScale = m_MeshObject.transform.localScale;
		// Vertices of one ring share a height; rings are numbered from the bottom up.
		foreach(Vector3 v in m_OriginalVertices) {
			if(!m_RingHeights.Contains(v.y)) m_RingHeights.Add(v.y);
		}
		m_RingHeights.Sort();
		ClearColors();
	}

	public void SetMaterial(Material pMaterial) {
		m_MeshObject.GetComponent<MeshRenderer>().sharedMaterial = pMaterial;
	}

	public void DeformMesh(Vector2 pDelta) {
		Camera cam = Camera.main;
		Transform pot = m_MeshObject.transform;
		Vector2 finger = LeanTouch.Fingers[0].ScreenPosition;

		// The stroke keeps the ring whose screen height is nearest the finger until OnFingerUP.
		if(m_Ring < 0) {
			float nearest = float.MaxValue;
			for(int r = 0; r < m_RingHeights.Count; r++) {
				float distance = Mathf.Abs(cam.WorldToScreenPoint(pot.TransformPoint(new Vector3(0, m_RingHeights[r], 0))).y - finger.y);
				if(distance < nearest) {
					nearest = distance;
					m_Ring = r;
				}
			}
		}

		// Dragging away from the pot's axis widens the ring, towards it narrows it.
		float side = finger.x < cam.WorldToScreenPoint(pot.position).x ? -1 : 1;
		Vector3[] vertices = m_Mesh.vertices;
		for(int i = 0; i < vertices.Length; i++) {
			int rings = Mathf.Abs(m_RingHeights.IndexOf(vertices[i].y) - m_Ring);
			if(rings > m_NeighbourRings) continue;
			float radius = new Vector2(vertices[i].x, vertices[i].z).magnitude;
			float weight = 1f - rings / (m_NeighbourRings + 1f);
			float newRadius = Mathf.Clamp(radius + pDelta.x * side * m_DeformSpeed * weight, m_MinRadius, m_MaxRadius);
			vertices[i].x *= newRadius / radius;
			vertices[i].z *= newRadius / radius;
		}
		m_Mesh.vertices = vertices;
		m_Mesh.RecalculateNormals();

		Vector3 scale = pot.localScale;
		scale.y = Mathf.Clamp(scale.y + pDelta.y * m_StretchSpeed, OriginalMeshScale.y * m_MinHeight, OriginalMeshScale.y * m_MaxHeight);
		pot.localScale = scale;
	}

	public void OnFingerUP() {
		m_Ring = -1;
	}

	/// <summary>
	/// Paints the vertices on the camera's side whose screen position is within m_BrushRadius pixels.
	/// </summary>
	public void ColorMesh(Vector2 pScreenPos, Color pColor) {
		Camera cam = Camera.main;
		Transform pot = m_MeshObject.transform;
		Vector3[] vertices = m_Mesh.vertices;
		Color[] colors = m_Mesh.colors;
		for(int i = 0; i < vertices.Length; i++) {
			Vector3 world = pot.TransformPoint(vertices[i]);
			Vector3 outward = world - pot.TransformPoint(new Vector3(0, vertices[i].y, 0));
			if(Vector3.Dot(outward, cam.transform.position - world) <= 0) continue;
			if(((Vector2)cam.WorldToScreenPoint(world) - pScreenPos).magnitude <= m_BrushRadius) colors[i] = pColor;
		}
		m_Mesh.colors = colors;
	}

	public void ClearColors() {
		Color[] colors = new Color[m_OriginalVertices.Length];
		for(int i = 0; i < colors.Length; i++) colors[i] = Color.white;
		m_Mesh.colors = colors;
	}

	public void ResetVertices() {
		StopCoroutine("resetVertices");
		StartCoroutine("resetVertices");
	}

	public void FastResetVertices() {
		StopCoroutine("resetVertices");
		lerpShape(m_OriginalVertices, OriginalMeshScale, 1);
	}

	IEnumerator resetVertices() {
		Vector3[] from = m_Mesh.vertices;
		Vector3 fromScale = m_MeshObject.transform.localScale;
		float time = 0;
		while(time < m_ResetDuration) {
			time += Time.deltaTime;
			lerpShape(from, fromScale, time / m_ResetDuration);
			yield return null;
		}
	}

	void lerpShape(Vector3[] pFrom, Vector3 pFromScale, float pT) {
		Vector3[] vertices = new Vector3[pFrom.Length];
		for(int i = 0; i < vertices.Length; i++) vertices[i] = Vector3.Lerp(pFrom[i], m_OriginalVertices[i], pT);
		m_Mesh.vertices = vertices;
		m_MeshObject.transform.localScale = Vector3.Lerp(pFromScale, OriginalMeshScale, pT);
	}
}

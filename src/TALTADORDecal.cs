using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stamps the chosen brush on the pot: the cursor follows the finger at the pot's depth, and a
/// release leaves a pattern there, parented to the pot so it turns with it.
/// </summary>
public class TALTADORDecal : MonoBehaviour {
	public Sprite m_Brush;
	public GameObject m_Target;
	public SpriteRenderer m_Cursor;

	private List<GameObject> m_Patterns = new List<GameObject>();

	Vector3 pointAt(Vector2 pScreenPos) {
		float depth = Camera.main.WorldToScreenPoint(m_Target.transform.position).z;
		return Camera.main.ScreenToWorldPoint(new Vector3(pScreenPos.x, pScreenPos.y, depth));
	}

	public void UpdateBrushCursor(Vector2 pScreenPos) {
		m_Cursor.gameObject.SetActive(true);
		m_Cursor.sprite = m_Brush;
		m_Cursor.transform.position = pointAt(pScreenPos);
	}

	public void AddPattern(Vector2 pScreenPos) {
		GameObject pattern = new GameObject("Pattern");
		pattern.AddComponent<SpriteRenderer>().sprite = m_Brush;
		pattern.transform.position = pointAt(pScreenPos);
		pattern.transform.parent = m_Target.transform;
		m_Patterns.Add(pattern);
		m_Cursor.gameObject.SetActive(false);
	}

	public void ClearAll() {
		foreach(GameObject pattern in m_Patterns) Destroy(pattern);
		m_Patterns.Clear();
	}
}

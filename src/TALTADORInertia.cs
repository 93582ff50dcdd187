/*
 * Adds momentum to a ScrollRect's vertical scrolling. While the content is dragged, Update records
 * the per-frame change of the normalized position as a speed. After release it keeps adding that
 * speed while decaying it toward zero. Any position beyond the 0 to 1 range is eased back to the
 * nearest edge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class TALTADORInertia : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
  public float m_Inertia = 0.1f;
  private ScrollRect m_Scroll;
  private float m_CurrentSpeed;
  private float m_PreviousPosition;
  private bool m_SmoothDown;

  public void OnPointerUp(PointerEventData eventData)
  {
    m_SmoothDown = true;
  }
 
  void Start()
  {
      m_Scroll = GetComponent<ScrollRect>();
  }
 
  void Update()
  {
    if (m_SmoothDown && m_Scroll.verticalNormalizedPosition >= 0.0f && m_Scroll.verticalNormalizedPosition <= 1.0f)
    {
      // Lerp uses t = m_Inertia * deltaTime. For example, 0.1 * 0.016 = 0.0016, so each frame
      // keeps 99.84% of the speed.
      m_CurrentSpeed = Mathf.Lerp(m_CurrentSpeed, 0, m_Inertia * Time.deltaTime);
      m_Scroll.verticalNormalizedPosition += m_CurrentSpeed;
    }
    else if ( m_Scroll.verticalNormalizedPosition > 1.0f)
    {
      // This branch runs whether or not the pointer is down, so overscroll always eases back
      // toward the edge.
      m_Scroll.verticalNormalizedPosition = Mathf.Lerp(m_Scroll.verticalNormalizedPosition, 1.0f, m_Inertia * Time.deltaTime);
    }
    else if (m_Scroll.verticalNormalizedPosition < 0.0f)
    {
      m_Scroll.verticalNormalizedPosition = Mathf.Lerp(m_Scroll.verticalNormalizedPosition, 0.0f,m_Inertia *Time.deltaTime);
    }
    else
    {
      // Reached while the pointer is down and the position is in range. The speed is the last
      // frame's movement in normalized units.
      m_CurrentSpeed = m_Scroll.verticalNormalizedPosition-m_PreviousPosition;
      m_PreviousPosition = m_Scroll.verticalNormalizedPosition;
    }

  }

  public void OnPointerDown(PointerEventData eventData)
  {
    m_SmoothDown = false;
  }
}

/*
 * Shows a highlight image while the pointer is held down on this UI element and hides it again on
 * release. If no image is assigned, Start builds one as a hidden child from the "highlight" sprite
 * in Resources, so both pointer handlers always have an m_Image to toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class ENKUIButtonHighlight : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
  public Image m_Image;

  public void OnPointerDown(PointerEventData eventData)
  {
    m_Image.gameObject.SetActive(true);
  }

  public void   OnPointerUp(PointerEventData eventData)
  {
    m_Image.gameObject.SetActive(false);
  }

  void Start()
  {
    if(m_Image != null) return;
    Sprite tSprite = Resources.Load<Sprite>("highlight");
    GameObject go = new GameObject();
    // The new highlight starts hidden, so it only appears once OnPointerDown activates it.
    go.SetActive (false);
    m_Image = go.AddComponent<Image>();
    m_Image.sprite = tSprite;
    m_Image.preserveAspect = true;
    go.transform.parent = this.transform;
    go.transform.localPosition = Vector3.zero;
    go.transform.localScale = new Vector3(1,1,1);
    // Sizes the highlight to twice this element's sizeDelta, so a 100 by 40 button gets a 200 by
    // 80 highlight.
    go.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.GetComponent<RectTransform>().sizeDelta.x * 2);
    go.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.GetComponent<RectTransform>().sizeDelta.y * 2); 
  }

  void Update (){}
}

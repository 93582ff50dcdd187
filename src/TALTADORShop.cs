/*
 * Lists every locked brush, material and color group as a shop panel cloned from a template, and
 * shows the price of the all-products purchase. InitShop rebuilds the list from the resource
 * manager. ReInitShop only hides the panels whose group has since been unlocked, without
 * rebuilding the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class TALTADORShop : MonoBehaviour
{
  public GameObject m_ShopTemplatePanel;
  public GameObject m_ContentPanel;
  public ScrollRect m_ScrollPanel;
  public TALTADORResourceManager m_ResManager;
  public Text m_PurchaseAllButton;
  public TALTADORInAppPurchase m_IAP;

  public void ReInitShop()
  {
    foreach(Transform t in m_ContentPanel.transform)
    {
      // Every non-template child needs an ENKIAPPanel with a resource, as instantiatePanels gives
      // it.
      if(t.gameObject != m_ShopTemplatePanel && !t.GetComponent<ENKIAPPanel>().m_Resource.IsLocked)
      {
        t.gameObject.SetActive(false);
      } 
    }
  }

  public void InitShop()
  {
    //remove all shadows. leave only first one (template)
    foreach(Transform t in m_ContentPanel.transform)
    {
      if(t.gameObject != m_ShopTemplatePanel)
      {
        Destroy(t.gameObject);  
      } 
    }

    instantiatePanels(m_ResManager.m_Brushes);
    instantiatePanels(m_ResManager.m_Materials);
    instantiatePanels(m_ResManager.m_Colors);

    // 1 is the top of a vertical ScrollRect, so the list opens at its first panel.
    m_ScrollPanel.verticalNormalizedPosition = 1;
  }

  private void instantiatePanels(TALTADORResource[] res)
  {
    foreach(TALTADORResource r in res)
    {
      if(r.IsLocked)
      {
        GameObject g = GameObject.Instantiate(m_ShopTemplatePanel);
        g.SetActive(true);
        g.GetComponent<ENKIAPPanel>().InitPanel(r);
        g.transform.parent = m_ContentPanel.transform;
        g.transform.localScale = new Vector3(1f,1f,1f);         
      }
    }
  }

  void OnEnable()
  {
    // Controller stays null until IAP initialization succeeds, so before that the button keeps its
    // existing label.
    if(m_IAP.Controller != null)
    {
      m_PurchaseAllButton.text = "PURCHASE ALL "+m_IAP.Controller.products.WithID(TALTADORInAppPurchase.AllProducts).metadata.localizedPriceString;
    }
  }

	// Update is called once per frame
  void Update (){}
}

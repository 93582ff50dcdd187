using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offer of one paid group, in the IAP panel and in the shop: Buy asks the store for the group,
/// and a completed purchase of it or of all products rebuilds its list so the locks go.
/// </summary>
public class ENKIAPPanel : MonoBehaviour
{
  public TALTADORResource m_Resource;
  public Text m_Title;
  public Text m_InfoText;
  public Image m_Preview;
  public TALTADORInAppPurchase m_IAP;
  public TALTADORResourceManager m_ResManager;

  public void InitPanel(TALTADORResource pRes)
  {
    m_Resource = pRes;
    m_Title.text = pRes.m_Title;
    m_InfoText.text = pRes.m_InfoText;
    m_Preview.sprite = pRes.m_GroupPreview;
  }

  public void OnBuyClicked()
  {
    m_IAP.BuyProductID(m_Resource.m_ProductID);
  }

  void OnEnable()
  {
    m_IAP.OnPurchaseComplete += onPurchaseComplete;
  }

  void OnDisable()
  {
    m_IAP.OnPurchaseComplete -= onPurchaseComplete;
  }

  private void onPurchaseComplete(string pProductID)
  {
    if(pProductID == m_Resource.m_ProductID || pProductID == TALTADORInAppPurchase.AllProducts)
    {
      m_ResManager.RefreshList(m_Resource);
    }
  }
}

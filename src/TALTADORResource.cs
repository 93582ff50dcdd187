/*
 * Base asset for a brush, color or material group, carrying the shop texts and the store product
 * ID that unlocks it.
 */
using UnityEngine;

public class TALTADORResource : ScriptableObject
{
  public bool m_IsFree;

  public string m_GroupName;
  public Sprite m_GroupPreview;
  public string m_Title;
  public string m_InfoText;
  public string m_ProductID;


  public bool IsLocked
  {
    get
    {
      if(m_IsFree) return false;
      // GetInt returns 0 for a missing key, so a group stays locked until ProcessPurchase stores
      // 99 for its own ID or for AllProducts.
      return !(PlayerPrefs.GetInt(m_ProductID) == 99 || PlayerPrefs.GetInt(TALTADORInAppPurchase.AllProducts) == 99);
    }
  }
}

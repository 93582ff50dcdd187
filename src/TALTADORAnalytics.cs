/*
 * Sends one named custom event to the analytics service for each app action. Only the house-ad
 * click and the single-group purchase carry data: a one-entry dictionary with the app name or the
 * product id. The other events pass null.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class TALTADORAnalytics
{
  public static void LogStart()
  {
    Analytics.CustomEvent("Start", null);
  }

  public static void LogShareImage()
  {
    Analytics.CustomEvent("ShareImage", null);
  }

  public static void LogMoreButtonClicked()
  {
    Analytics.CustomEvent("MoreButtonClicked", null);
  }

  public static void LogRateButtonClicked()
  {
    Analytics.CustomEvent("RateButtonClicked", null);
  }

  public static void LogClickOnHouseAd(string pAppName)
  {
    Analytics.CustomEvent("ClickOnHouseAd", new Dictionary<string, object> { { "App", pAppName } });
  }

  public static void LogPurchaseOneGroup(string pProductID)
  {
    Analytics.CustomEvent("PurchaseOneGroup", new Dictionary<string, object> { { "Product", pProductID } });
  }

  public static void LogPurchaseAllGroups()
  {
    Analytics.CustomEvent("PurchaseAllGroups", null);
  }
}

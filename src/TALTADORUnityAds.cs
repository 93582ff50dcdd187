using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class TALTADORUnityAds : MonoBehaviour
{
  public string m_PlacementID = "rewardedVideo";

  public event Action<string> OnVideoWatchComplete;

  /// <summary>
  /// A finished video unlocks pProductID (a toggle's own id such as "shield_2"); a skipped or failed
  /// one unlocks nothing.
  /// </summary>
  public void ShowRewardedVideo(string pProductID)
  {
    ShowOptions options = new ShowOptions();
    options.resultCallback = (ShowResult pResult) =>
    {
      if(pResult != ShowResult.Finished) return;
      PlayerPrefs.SetInt(pProductID, 99);
      PlayerPrefs.Save();
      if(OnVideoWatchComplete != null) OnVideoWatchComplete(pProductID);
    };
    Advertisement.Show(m_PlacementID, options);
  }
}

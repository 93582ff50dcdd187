/*
 * Binds a UI Toggle to the persisted sound setting of TALTADORSounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TALTADORSoundToggle : MonoBehaviour
{
  public TALTADORSounds m_Sound;

  void Start()
  {
    // Set before the listener is added, so this initial sync does not write the setting back.
    this.GetComponent<Toggle>().isOn = m_Sound.AllowSound;
    this.GetComponent<Toggle>().onValueChanged.AddListener(onValueChanged);
  }

  private void onValueChanged(bool pChecked)
  {
    m_Sound.AllowSound = pChecked;
  }

  // Update is called once per frame
  void Update (){}
}

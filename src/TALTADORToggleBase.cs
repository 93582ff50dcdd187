/*
 * Shows a lock icon over a Toggle and blocks interaction while its resource is locked and this
 * item's PlayerPrefs entry is not 99. Clicking a locked toggle opens the menu's purchase panel. A
 * matching ad-completion event re-runs the lock check. Subclasses supply OnChecked, which runs
 * when the toggle turns on while unlocked.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;
using UnityEngine.Purchasing;

public abstract class TALTADORToggleBase : MonoBehaviour, IPointerClickHandler {

	public TALTADORMenu m_Menu;

	[HideInInspector]
	public int m_Index = -1;

	[HideInInspector]
	public TALTADORResource m_Resource;

	public TALTADORUnityAds m_Ads;

	private GameObject m_Lock;

	#region UGUI Events

	protected virtual void Start() {
		GetComponent<Toggle> ().onValueChanged.AddListener (onValueChanged);
		// OnEnable runs before Start, so it skips checkLock until this overlay exists.
		m_Lock = new GameObject ();
		Image lockImage = m_Lock.AddComponent<Image> ();
		lockImage.sprite = Resources.Load<Sprite> ("lock");
		m_Lock.transform.parent = this.gameObject.transform;
		lockImage.rectTransform.localPosition = Vector3.zero;
		lockImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 25);
		lockImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 25);
		checkLock ();
	}

	private void M_Ads_OnVideoWatchComplete (string obj)
	{
		if (obj == ProductID && this.gameObject.activeSelf) {
			checkLock ();
		}
	}

	string ProductID {
		get{
			// For example, product ID "pack" with index 3 gives the key "pack_3".
			return m_Resource.m_ProductID + "_" + m_Index;
		}
	}

	void OnDisable () {
		m_Ads.OnVideoWatchComplete -= M_Ads_OnVideoWatchComplete;
	}

	void OnEnable () {
		m_Ads.OnVideoWatchComplete += M_Ads_OnVideoWatchComplete;
		if (m_Lock != null) {
			checkLock ();
		}
	}

	#endregion

	public virtual bool IsLocked {
		get{ 
			if (!m_Resource.IsLocked) {
				return false;
			}
			// GetInt returns 0 for a missing key, so only a stored 99 unlocks the item.
			int number = PlayerPrefs.GetInt (this.ProductID);
			if (number == 99) {
				return false;
			}
			return true;
		}
	}

	void checkLock () {
		if (IsLocked == false) {
			m_Lock.SetActive (false);
			GetComponent<Toggle> ().interactable = true;
		} else {
			m_Lock.SetActive (true);
			GetComponent<Toggle> ().interactable = false;
		}
	}

	protected abstract void OnChecked ();	

	protected virtual void onValueChanged (bool pChecked) {
		// Changes made while locked are ignored.
		if (IsLocked == true) {
			return;
		}
		if (pChecked == true) {			
			OnChecked ();
		}
	}

	public void OpenStore () {
		
	}

	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		if (IsLocked) {			
			m_Menu.OnShowIAPPanel (m_Resource);
		}
	}
	#endregion

}

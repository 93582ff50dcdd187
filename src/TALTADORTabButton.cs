using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A group's tab in an item list: raises OnCheckedEvent with its resource when its toggle turns on.
/// </summary>
public class TALTADORTabButton : MonoBehaviour {
	[HideInInspector]
	public TALTADORResource m_Resource;

	public event Action<TALTADORResource> OnCheckedEvent;

	void Start() {
		GetComponentInChildren<Toggle>().onValueChanged.AddListener(onValueChanged);
	}

	private void onValueChanged(bool pChecked) {
		if(pChecked && OnCheckedEvent != null) OnCheckedEvent(m_Resource);
	}
}

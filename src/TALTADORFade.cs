/*
 * Tweens one GameObject's alpha, colour or world position over a set time, each frame lerping the
 * current value toward the target. Each of the three public starters resets the shared clock
 * m_Time and the duration, clears OnComplete, starts a coroutine by name and returns this, so a
 * caller assigns OnComplete on the result afterwards. Every coroutine reads the same m_Time and
 * m_Duration, so starting one restarts the clock for any other still running on this component.
 */
using System;
using System.Collections;
using UnityEngine;

public class TALTADORFade : MonoBehaviour {
	float m_Time;
	public Action OnComplete;

	private float m_Duration = 0.3f;


	/// <summary>
	/// With a duration of 0 or less the loop is skipped and the coroutine ends inside
	/// StartCoroutine. Nothing changes, and an OnComplete assigned after the call never runs.
	/// </summary>
	public TALTADORFade Fade( float to, float duration) {
		OnComplete = null;
		m_Time = 0;
		m_Duration = duration;

		StopCoroutine("fade");
		StartCoroutine("fade", to);

		return this;
	}

	void OnDisable() {
		m_Time = 0;
		
		StopCoroutine("fade");
		StopCoroutine("fadeToColor");
		StopCoroutine("moveTo");
	}

	public TALTADORFade Fade(Color to , float duration) {
		OnComplete = null;
		m_Time = 0;
		m_Duration = duration;
		
		StopCoroutine("fadeToColor");
		StartCoroutine("fadeToColor", to);

		return this;
	}

	public TALTADORFade MoveTo(Vector3 to , float duration) {
		OnComplete = null;
		m_Time = 0;
		m_Duration = duration;

		StopCoroutine("moveTo");
		StartCoroutine("moveTo", to);
		
		return this;
	}

	IEnumerator moveTo(Vector3 to) {
		while(m_Time < m_Duration) {
			m_Time += Time.deltaTime;
			// Lerping from the current position, not the start, eases out. With duration 0.3 and
			// 0.1 s frames, t goes 0.33, 0.67, 1: the object covers a third of the way, then two
			// thirds of what remains, then lands exactly on the target because t is clamped.
			transform.position = Vector3.Lerp(transform.position , to  , m_Time / m_Duration);
			yield return null;
		}

		// OnComplete is cleared after one call and by every Fade or MoveTo, so it must be set again
		// after each. It is never called if the object is disabled first.
		if(OnComplete != null) {
			OnComplete();
			OnComplete = null;
		}
	}

	IEnumerator fadeToColor(Color to) {
		while(m_Time < m_Duration) {
			m_Time += Time.deltaTime;
			if(GetComponent<Light>() != null) {
				var color = GetComponent<Light>().color;
				color = Color.Lerp(color , to , m_Time / m_Duration);
				GetComponent<Light>().color = color;
			}
			else if(GetComponent<MeshRenderer>() != null) {
				var color = GetComponent<MeshRenderer>().sharedMaterial.color;
				color = Color.Lerp(color , to , m_Time / m_Duration);
				GetComponent<MeshRenderer>().sharedMaterial.color = color;
			}
			else if(GetComponent<SpriteRenderer>() != null) {
				var color = GetComponent<SpriteRenderer>().color;
				color = Color.Lerp(color , to , m_Time / m_Duration);
				GetComponent<SpriteRenderer>().color = color;
			}
			yield return null;
		}
		if(OnComplete != null) {
			OnComplete();
			OnComplete = null;
		}
	}

	IEnumerator fade(float to) {
		while(m_Time < m_Duration) {
			m_Time += Time.deltaTime;
			if(GetComponent<CanvasGroup>() != null) {
				GetComponent<CanvasGroup>().alpha = Mathf.Lerp(GetComponent<CanvasGroup>().alpha,to , m_Time / m_Duration);
			}
			else if(GetComponent<MeshRenderer>() != null) {
				var color = GetComponent<MeshRenderer>().sharedMaterial.color;
				color.a = Mathf.Lerp(color.a,to , m_Time / m_Duration);
				GetComponent<MeshRenderer>().sharedMaterial.color = color;
			}
			else if(GetComponent<SpriteRenderer>() != null) {
				var color = GetComponent<SpriteRenderer>().color;
				color.a = Mathf.Lerp(color.a,to , m_Time / m_Duration);
				GetComponent<SpriteRenderer>().color = color;
			}
			yield return null;
		}
		if(OnComplete != null) {
			OnComplete();
			OnComplete = null;
		}
	}
}

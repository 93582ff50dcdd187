/*
 * Rotates this object each Update while its renderer is visible, or every frame when AlwaysRotate
 * is set or no renderer is found. Rotation runs when AutoStart is on or after Play; UseDelayStart
 * turns AutoStart off and calls Play after DelayStart seconds.
 */
using UnityEngine;
using System.Collections;

public class TALTADOROrbitor : MonoBehaviour {
	
	public GameObject Pivot;
	public float Angle = 1.0f;
	public Vector3 SelfAngles = new Vector3();
	public Vector3 PivotRotation = new Vector3();
	public bool SelfRotate = false;
	public bool DoPivotRotation = false;
	private Renderer mRen;
	public bool AlwaysRotate = false;
	public bool AutoStart = true;
	public bool UseDelayStart = false;
	public float DelayStart = 2.0f;
	private Vector3 norm = new Vector3();
	private float mag;
	private bool StartRotation = false;
	
	public void Play()
	{
		StartRotation = true;
	}
	
	public void Stop()
	{
		StartRotation = false;
	}
	
	void Start()
	{
		if(GetComponent<Renderer>() != null) {
			mRen = GetComponent<Renderer>();
		}
		else {
			mRen = GetComponentInChildren<Renderer>();
		}
		
		norm = PivotRotation.normalized;
		mag = PivotRotation.magnitude;
		if(UseDelayStart)
		{
			AutoStart = false;
			StartCoroutine("delayStartCor");
		}
	}
	
	void OnEnable()
	{
		if(UseDelayStart && !StartRotation)
		{
			AutoStart = false;
			StartCoroutine("delayStartCor");
		}
	}
	
	IEnumerator delayStartCor()
	{
		yield return new WaitForSeconds(DelayStart);
		Play();
	}
	
	
	void FixedUpdate () 
	{
		
	}

	private void DoRotatation()
	{
		// SelfRotate wins over DoPivotRotation. Angle and mag are degrees per frame, not per
		// second: with PivotRotation (0,3,4) the axis is (0,0.6,0.8) and the object turns 5
		// degrees each frame.
		if(!SelfRotate && !DoPivotRotation)
			transform.RotateAround(Pivot.transform.position, new Vector3(0,1,0), Angle);
		else if(SelfRotate)
			transform.Rotate(SelfAngles * Time.deltaTime);
		else if(DoPivotRotation)
			transform.RotateAround(Pivot.transform.position , norm , mag);
	}
	
	void Update () 
	{
		if(mRen != null) {
			if(!mRen.isVisible && !AlwaysRotate)
				return;
		}
		if(AutoStart)
		{
			DoRotatation();
		}
		else if(StartRotation)
		{
			DoRotatation();
		}
	}
}

// Stand-ins for the services and plug-ins the game calls: the ad service (UnityEngine.Advertisements),
// the analytics service (UnityEngine.Analytics), the Lean touch library (Lean) reading the device,
// and the NativeShare plug-in (the phone's share sheet). Each does its part on the log or in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		/// <summary>Set only by a test's own call; otherwise every video is skipped.</summary>
		public static bool finishVideos;

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("Advertisement " + placementId + (finishVideos ? " finished" : " skipped"));
			options.resultCallback(finishVideos ? ShowResult.Finished : ShowResult.Skipped);
		}
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			Debug.Log("Analytics " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
		}
	}
}

namespace Lean {
	public class LeanFinger {
		public Vector2 ScreenPosition;
		public bool Up;
	}

	/// <summary>The host feeds one finger: a press, moves and a release at screen positions.</summary>
	public static class LeanTouch {
		public static Action<LeanFinger> OnFingerDown, OnFingerUp, OnFingerTap;
		public static Action<Vector2> OnDrag;
		public static List<LeanFinger> Fingers = new List<LeanFinger>();
		static bool s_Moved;

		public static void Press(Vector2 position) {
			var finger = new LeanFinger { ScreenPosition = position };
			Fingers.Add(finger);
			s_Moved = false;
			if(OnFingerDown != null) OnFingerDown(finger);
		}

		public static void Move(Vector2 position) {
			Vector2 delta = position - Fingers[0].ScreenPosition;
			Fingers[0].ScreenPosition = position;
			s_Moved = true;
			if(OnDrag != null) OnDrag(delta);
		}

		public static void Release() {
			LeanFinger finger = Fingers[0];
			finger.Up = true;
			if(!s_Moved && OnFingerTap != null) OnFingerTap(finger);
			if(OnFingerUp != null) OnFingerUp(finger);
			Fingers.Remove(finger);
		}
	}
}

public class NativeShare : MonoBehaviour {
	public void Share(string body, string filePath, string url, string subject) {
		Debug.Log("NativeShare " + subject + ": " + body + " " + filePath + " " + url);
	}
}

// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events), pointer events
// (UnityEngine.EventSystems) and the Assertions namespace: the state the scripts read and set.
namespace UnityEngine.Assertions {
	internal static class Assert {}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {}

	public class UnityEvent : UnityEventBase {
		UnityAction m_Calls;
		public void AddListener(UnityAction call) { m_Calls += call; }
		public void Invoke() { if(m_Calls != null) m_Calls(); }
	}

	public class UnityEvent<T0> : UnityEventBase {
		UnityAction<T0> m_Calls;
		public void AddListener(UnityAction<T0> call) { m_Calls += call; }
		public void Invoke(T0 arg0) { if(m_Calls != null) m_Calls(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI {
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Color color = Color.white;
		public bool preserveAspect;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : MonoBehaviour {
		public string text = "";
	}

	/// <summary>A click flips isOn while interactable; a change of isOn calls onValueChanged.</summary>
	public class Toggle : MonoBehaviour, IPointerClickHandler {
		[SerializeField] bool m_IsOn;
		public bool interactable = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn {
			get { return m_IsOn; }
			set {
				if(m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		/// <summary>
		/// Unity also ignores the click when the toggle is inactive or disabled, but this stub
		/// checks only interactable.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if(interactable) isOn = !isOn; }
	}

	public class ScrollRect : MonoBehaviour {
		public float horizontalNormalizedPosition, verticalNormalizedPosition;
	}
}

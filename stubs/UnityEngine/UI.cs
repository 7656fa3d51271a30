// Stand-in for Unity's UI components and event-system handler interfaces; the host calls the handlers as Unity's EventSystem would.
namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}
	public class EventSystem : MonoBehaviour { }
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		event System.Action listeners;
		public void AddListener(System.Action call) { listeners += call; }
		public void Invoke() { if (listeners != null) listeners(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public void SetNativeSize()
		{
			if (sprite != null && transform is RectTransform rt) rt.sizeDelta = sprite.rect.size;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Toggle : Selectable { }

	// A click runs the listeners wired to onClick, as the inspector would wire them.
	public class Button : Selectable, UnityEngine.EventSystems.IPointerClickHandler
	{
		public readonly UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
		public Image image { get { return GetComponent<Image>(); } }
		/// <summary>
		/// Unity's Button acts only on a left-button click; this stub never reads eventData, so any
		/// click with the button interactable and active runs onClick.
		/// </summary>
		public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}

	public class ScrollRect : MonoBehaviour { }
}

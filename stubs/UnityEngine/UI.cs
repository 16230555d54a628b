// Stand-in for the Unity engine (UnityEngine.UI): the uGUI components keep their state; nothing is
// drawn. Button.onClick and Toggle.onValueChanged fire when the host presses them through
// Host.PressButton (as the event system would, telling a scroll view above that a drag may
// start) or when the game calls them.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool overrideSorting { get; set; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private Material m_Material;
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public Type type { get; set; }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private int m_FontSize = 14;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public TextAnchor alignment { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }

		/// <summary>
		/// These three handlers do nothing in this stub. In Unity they update the selectable's
		/// pressed and highlighted state and play its color or sprite transition.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }

		/// <summary>What a click on it does (the host's press).</summary>
		internal virtual void Press() { }

		/// <summary>
		/// The pointer-down of a press, as the event system does it: the first object from the
		/// control up that takes drags (a scroll view) is told that a drag may start.
		/// </summary>
		internal void InitializePotentialDrag(PointerEventData data)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.GetComponents<IDragHandler>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled)) continue;
				foreach (IInitializePotentialDragHandler h in t.gameObject.GetComponents<IInitializePotentialDragHandler>()) h.OnInitializePotentialDrag(data);
				return;
			}
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) m_OnClick.Invoke();
		}

		internal override void Press()
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			InitializePotentialDrag(data);
			OnPointerDown(data);
			OnPointerUp(data);
			OnPointerClick(data);
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();
		/// <summary>
		/// The graphic is never shown or hidden as isOn changes here. Unity's Toggle fades it in
		/// and out with the value.
		/// </summary>
		public Graphic graphic;

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				m_OnValueChanged.Invoke(value);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) isOn = !isOn;
		}

		internal override void Press()
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			InitializePotentialDrag(data);
			OnPointerClick(data);
		}
	}

	/// <summary>Dragging moves the content by the drag's delta on the enabled axes; no inertia.</summary>
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		[SerializeField] private MovementType m_MovementType = MovementType.Elastic;
		/// <summary>
		/// verticalNormalizedPosition is only a stored number in this stub and does not follow or
		/// move the content. In Unity, reading it reflects the content's scroll position and
		/// setting it moves the content.
		/// </summary>
		[SerializeField] private float m_VerticalNormalizedPosition;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = value; } }
		public Vector2 velocity { get; set; }

		protected virtual void LateUpdate() { }

		public virtual void StopMovement() { velocity = Vector2.zero; }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }

		/// <summary>
		/// The content moves by the raw pointer delta, and movementType is ignored, so the content
		/// is never clamped or pulled back elastically. Unity converts the delta into the content's
		/// space and then applies the movement type.
		/// </summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (m_Content == null) return;
			Vector2 d = eventData.delta;
			m_Content.localPosition += new Vector3(m_Horizontal ? d.x : 0f, m_Vertical ? d.y : 0f, 0f);
		}

		public virtual void OnScroll(PointerEventData data) { }
	}

	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
	}
}

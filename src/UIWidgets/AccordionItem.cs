namespace UIWidgets
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;
	using UnityEngine.Events;

	/// <summary>
	/// Accordion event.
	/// </summary>
	[Serializable]
	public class AccordionEvent : UnityEvent<AccordionItem>
	{

	}

	/// <summary>
	/// Accordion item.
	/// </summary>
	[Serializable]
	public class AccordionItem
	{
		/// <summary>
		/// Toggle.
		/// </summary>
		public GameObject ToggleObject;

		/// <summary>
		/// Content.
		/// </summary>
		public GameObject ContentObject;

		/// <summary>
		/// Флаг, указывающий, открыт ли элемент.
		/// </summary>
		public bool Open;

		/// <summary>
		/// Текущая корутина.
		/// </summary>
		[HideInInspector]
		public Coroutine CurrentCorutine;

		/// <summary>
		/// Content rect of the content object.
		/// </summary>
		[HideInInspector]
		public RectTransform ContentObjectRect;

		/// <summary>
		/// LayoutElement component of the content object.
		/// </summary>
		[HideInInspector]
		public LayoutElement ContentLayoutElement;

		/// <summary>
		/// Height of the content object.
		/// </summary>
		[HideInInspector]
		public float ContentObjectHeight;

		/// <summary>
		/// Width of the content object.
		/// </summary>
		[HideInInspector]
		public float ContentObjectWidth;
	}

	/// <summary>
	/// Component represents Accordion item.
	/// </summary>
	[AddComponentMenu("UI/UIWidgets/AccordionItemComponent")]
	public class AccordionItemComponent : MonoBehaviour, IPointerClickHandler, ISubmitHandler
	{
		/// <summary>
		/// Click event.
		/// </summary>
		public UnityEvent OnClick = new UnityEvent();

		/// <summary>
		/// Process pointer click event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Only a left click raises OnClick; right and middle clicks return without raising it.
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}

			OnClick.Invoke();
		}

		/// <summary>
		/// Process submit event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnSubmit(BaseEventData eventData)
		{
			// Submit from keyboard or gamepad navigation raises the same event as a left click,
			// with no button check, so listeners receive both through one event and cannot tell
			// which input fired it.
			OnClick.Invoke();
		}
	}
}

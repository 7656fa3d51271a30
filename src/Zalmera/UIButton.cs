/*
 * A UI click sends this button's Type through UIEventManager. If the button has an Animator, it
 * then plays "click" and the button sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalmera
{
	public class UIButton : MonoBehaviour, IPointerClickHandler
	{
		public ButtonType Type;

		/// <summary>
		/// This method is virtual so subclasses such as UIGiftBox can replace the click behaviour.
		/// </summary>
		public virtual void OnPointerClick( PointerEventData eventData )
		{
			UIEventManager.Instance.TriggerButtonClick(Type);

			if(GetComponent<Animator>() != null) {
				GetComponent<Animator>().Play("click");
				SoundManager.Instance.Play (SoundManager.SoundType.Effect, "Button Press",loop:false);

			}
		}
	}
}

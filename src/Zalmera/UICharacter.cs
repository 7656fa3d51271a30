/*
 * A UI icon that stands for a scene character. Pressing it places the character at the icon's
 * position, enables the character's collider, activates it and raises the character-click event.
 * The icon image is hidden while the character's sprite is visible. Dragging disables the
 * grandparent ScrollRect so the list does not scroll under the drag, and ending the drag
 * re-enables it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zalmera {
	using Zalmera.Utils;

	public class UICharacter : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IDragHandler, IEndDragHandler {

		public CharacterType Type; 

		public GameObject characterRef;
		public Image panel;
		SpriteRenderer srRef;
		Image img;

		void Start()
		{
			// Each failed check returns before img and srRef are set.
			if (characterRef == null) {
				print ("You need to set the character reference!");
				return;
			}
			if (characterRef.GetComponent<SpriteRenderer> () == null) {
				print ("Character should have Sprite Renderer component attached!");
				return;
			}

			if (GetComponent<Image>() == null) {
				print ("UI Character should have Image component attached!");
				return;
			}

			img = GetComponent<Image>();

			srRef = characterRef.GetComponent<SpriteRenderer> ();
		}

		void Update() 
		{
			// When the character sits on a "HeliSeat" parent in the Roof scene, the icon keeps
			// whatever visibility it last had.
			if (characterRef.transform.parent.tag == "HeliSeat" && ScreenManager.currentScene == Model.Scene.Roof) {
				return;
			}

			// Renderer.isVisible is true while any camera renders the sprite.
			img.enabled = !srRef.isVisible;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// Casting to Vector2 drops z, so the character is placed at z = 0.
			characterRef.transform.position = (Vector2)transform.position;
			characterRef.GetComponent<BoxCollider2D> ().enabled = true;

			characterRef.SetActive (true);

			UIEventManager.Instance.TriggerCharacterClick (Type);
		}

		public void OnDrag(PointerEventData eventData) 
		{
			// This expects the icon to sit two levels below a ScrollRect.
			transform.parent.parent.GetComponent<ScrollRect> ().enabled = false;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			transform.parent.parent.GetComponent<ScrollRect> ().enabled = true;
		}
	}
}

/*
 * Tracks which cabinet drawer is open and fits dropped objects into it. EventManager's drawer
 * event toggles the chosen drawer's Animator bool and closes the previously opened one. It also
 * records lastOpenedDrawer and isDrawerOpen. PlaceObject then parents an object to that drawer's
 * container and draws it behind the mask. It shrinks the object to the mask's width and positions
 * it by sprite height.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room1
{
	public class CabinetController : MonoBehaviour 
	{
		public GameObject[] drawers;
		public Sprite [] drawerStates;

		internal bool isDrawerOpen;

		int lastOpenedDrawer;

		int[] counters;

		void Start()
		{
			EventManager.Instance.OnOpenCabinetDrawer += HandleCabinetDrawer;
			counters = new int[drawers.Length];
		}

		public bool HandlePlaceFolder()
		{
			// True only when the last opened drawer's counter is above 2.
			if(counters[lastOpenedDrawer] > 2)
			   	return true;

			return false;
		}

		public void PlaceObject(Transform obj)
		{
			CabinetDrawer tempCabinetDrawer = drawers[lastOpenedDrawer].GetComponent<CabinetDrawer>();

			int layer = tempCabinetDrawer.mask.sortingLayerID;
			obj.GetComponent<Rigidbody2D>().isKinematic = true;

			obj.parent = tempCabinetDrawer.container.transform;

			SpriteRenderer lSR = obj.GetComponent<SpriteRenderer>();
			// Objects without their own SpriteRenderer use the PickController's childSprite.
			if(lSR == null)
				lSR = obj.GetComponent<PickController>().childSprite;

			lSR.sortingLayerID = layer;
			// The object goes on the mask's layer, one order below it, so the mask draws over it.
			lSR.sortingOrder = tempCabinetDrawer.mask.sortingOrder - 1;

			obj.GetComponent<BoxCollider2D>().size = new Vector2(2, 0.8f);

			float newWidth = tempCabinetDrawer.mask.sprite.rect.width;
			// The excess width in pixels over the mask. For example, a 400 px sprite in a 200 px
			// mask gives 200, so the scale is 1 - 200/400 = 0.5.
			float objWidth = lSR.sprite.rect.width - newWidth;

			if(objWidth > 0f)
			{
				float newScale = 1 - (objWidth / lSR.sprite.rect.width); 
				obj.localScale = Vector3.one * newScale;
			}

			float yOffset = lSR.sprite.pivot.y / 100;
			// Pixel sizes are divided by 100. A sprite 80 px tall gives 0.8, under 1.3, so it sits
			// at y 0.8 with a collider offset y of 0.4.
			if(lSR.sprite.rect.height / 100 < 1.3f)
			{
				obj.localPosition = new Vector3(0, 0.8f, 0);
				obj.GetComponent<BoxCollider2D>().offset = new Vector2(0, lSR.sprite.rect.height / 100 / 2 );
			}
			else if(obj.name.Contains("Speaker")) 
			{
				obj.localPosition = new Vector3(0.5f, yOffset, 0);
                obj.GetComponent<BoxCollider2D>().offset = new Vector2(-0.5f, 1.3f - yOffset);
			}
			else
			{
				obj.localPosition = new Vector3(0, yOffset, 0);
				obj.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1.3f - yOffset);
			}
		}

		void HandleCabinetDrawer(int index)
		{
			// Opening another drawer closes the previous one; clicking the same drawer just
			// toggles it.
			if(index != lastOpenedDrawer)
				drawers[lastOpenedDrawer].GetComponent<Animator>().SetBool("toggle", false);
			
			Animator animator = drawers[index].GetComponent<Animator>();
			bool state = animator.GetBool("toggle");

			animator.SetBool("toggle", !state);
			lastOpenedDrawer = index;
			// state holds the old value, so isDrawerOpen is true when this click opened the
			// drawer.
			isDrawerOpen = !state;

			string audioName = state ? "File Drawer Close" : "File Drawer Open";
			SoundManager.Instance.Play(SoundManager.SoundType.Effect, audioName, 1, false, false, true, null, false);
		}

		void OnDestroy()
		{
			EventManager.Instance.OnOpenCabinetDrawer -= HandleCabinetDrawer;
		}

	}
}

/*
 * On mouse release over this drawer, raises EventManager's drawer event with its index.
 */
using UnityEngine;

namespace Zalmera.Room1
{
	public class CabinetDrawer : MonoBehaviour 
	{
		[Range(0, 3)]
		public int index;
		public Transform container;
		public SpriteRenderer mask;
		public SpriteRenderer spriteRenderer;

		void OnMouseUp()
		{
			EventManager.Instance.TriggerOpenCabinetDrawer(index);
		}
	}
}

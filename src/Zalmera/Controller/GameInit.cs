/*
 * A tenth of a second after Start, places the scene's actors. burglar1 is parented under
 * thiefPlaceHolder at a fixed local offset on the "S_ACTIVE" sorting layer. The prison cell and
 * the cell light are initialised, burglar2 is parented at the origin of shotPlaceHolder, and the
 * car door is initialised, in that order.
 */
using UnityEngine;

namespace Zalmera.Controller
{
using Room3;

public class GameInit : MonoBehaviour {

	public Transform burglar1;
	public Transform thiefPlaceHolder;
	public CellLight cellLight;
	public PrisonCellController prisonCellController;
	public Transform burglar2;
	public Transform shotPlaceHolder;
	public DoorController carDoor;


	void Start () {
		// Init is called by name through Invoke, so renaming the method silently stops the setup.
		Invoke ("Init", 0.1f);
	}

	void Init() {
		burglar1.SetParent (thiefPlaceHolder);
		burglar1.localPosition = new Vector3 (0.03f, 2.927404f, 0);
		burglar1.GetComponent<SpriteRenderer> ().sortingLayerName = "S_ACTIVE";
		burglar1.GetComponent<SpriteRenderer> ().sortingOrder = 0;
		prisonCellController.Init ();
		cellLight.Init ();
		burglar2.SetParent (shotPlaceHolder);
		burglar2.localPosition = Vector3.zero;
		carDoor.Init();
	}
}
}

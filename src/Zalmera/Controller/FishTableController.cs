/*
 * Keeps fish taken from the tank in a row on a table, ordered left to right by their x when
 * dropped, and saves both groups. EventManager's OnFishTable event drives it: a true flag places
 * the fish, a false flag sends it back to the tank list and restarts its swimming. After each
 * change the table fishes are laid out again at FISH_OFFSET spacing from origin, so list order and
 * screen order match. On quit, SaveFishList writes the fish IDs of both lists to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalmera.Controller
{
	public class FishTableController : MonoBehaviour 
	{
		internal const string TANK_KEY = "TANK_FISHES";
		internal const string TABLE_KEY = "TABLE_FISHES";
		internal const float FISH_OFFSET = 2f;

		public Transform origin;

		/// <summary>
		/// A fish moves between these two lists: PlaceFish takes it out of fishTank and RemoveFish
		/// puts it back.
		/// </summary>
		internal List<PickController> fishTank = new List<PickController>();
		internal List<PickController> fishTable = new List<PickController>();

		void OnEnable()
		{
			EventManager.Instance.OnFishTable += HandleFishTable;
		}

		void OnDisable()
		{
			EventManager.Instance.OnFishTable -= HandleFishTable;
		}

		void Start()
		{
		}
		
		void HandleFishTable (PickController pickController, bool action)
		{
			if(action) PlaceFish(pickController);
			else RemoveFish(pickController);
		}

		void PlaceFish(PickController pickController)
		{
			// Kinematic keeps the placed fish in its table slot, since gravity acts only on
			// non-kinematic bodies.
			pickController.rigidbody2D.isKinematic = true;
			fishTank.Remove(pickController);

			if(fishTable.Count == 0)	//First Fish
			{
				fishTable.Add(pickController);
				pickController.transform.position = origin.position;
			}
			else
			{
				// Every placement lays the row out in list order, so the table's x values ascend
				// and comparing with the first and last fish settles the ends. Example: with
				// fishes at origin x 0, 2 and 4, a drop at x 3 reaches the loop, which inserts it
				// before the fish at 4. The layout below then moves them to 0, 2, 4 and 6.
				if(fishTable[0].transform.position.x > pickController.transform.position.x)
				{
					fishTable.Insert(0, pickController);
				}
				else if (fishTable[fishTable.Count - 1].transform.position.x <= pickController.transform.position.x)
				{
					fishTable.Add(pickController);
				}
				else
				{
					// Inserts before the first fish further right; a fish equal in x to the last
					// one was already added after it above.
					for(int i = 0; i < fishTable.Count; i++)
					{
						PickController fish = fishTable[i];
						if(fish.transform.position.x > pickController.transform.position.x)
						{
							fishTable.Insert(i, pickController);
							break;
						}
					}
				}

				for(int i = 0; i < fishTable.Count; i++)
				{
					PickController fish = fishTable[i];
					fish.transform.position = new Vector3(origin.position.x + FISH_OFFSET * i, origin.position.y, origin.position.z);
				}
			}
		}

		void RemoveFish(PickController pickController)
		{
			// The remaining fishes shift left to close the gap; removing the middle one of three
			// moves the last from origin+4 to origin+2.
			fishTable.Remove(pickController);
			fishTank.Add(pickController);
			pickController.GetComponent<FishBehaviour>().StartSwin();

			for(int i = 0; i < fishTable.Count; i++)
			{
				PickController fish = fishTable[i];
				fish.transform.position = new Vector3(origin.position.x + FISH_OFFSET * i, origin.position.y, origin.position.z);
			}
		}

		/// <summary>
		/// tableOrder records each fish's slot so the row keeps its order, while tank entries carry
		/// only the ID. Both keys are overwritten even when a list is empty, in which case the
		/// serialized empty list is stored.
		/// </summary>
		public void SaveFishList()
		{
			List<Fish> fishes = new List<Fish>();
			if(fishTank.Count > 0)
			{
				for(int i = 0; i < fishTank.Count; i++)
				{
					FishBehaviour fishBehaviour = fishTank[i].GetComponent<FishBehaviour>();
					fishes.Add(new Fish{fishID = fishBehaviour.fishID});
				}
			}
			string fishTankJSON = Utilities.SerializeObject(fishes);
			PlayerPrefs.SetString(TANK_KEY, fishTankJSON);

			fishes = new List<Fish>();
			if(fishTable.Count > 0)
			{
				for(int i = 0; i < fishTable.Count; i++)
				{
					FishBehaviour fishBehaviour = fishTable[i].GetComponent<FishBehaviour>();
					fishes.Add(new Fish{fishID = fishBehaviour.fishID, tableOrder = i});
				}
			}
			string fishTableJSON = Utilities.SerializeObject(fishes);
			PlayerPrefs.SetString(TABLE_KEY, fishTableJSON);
			print("### SET SAVE: " + fishTableJSON);
		}

		void OnDestroy()
		{
			// OnDisable has already unsubscribed, and removing a handler that is not attached
			// leaves the event unchanged.
			EventManager.Instance.OnFishTable -= HandleFishTable;
		}

        private void OnApplicationQuit()
        {
            SaveFishList();
        }
    }
}

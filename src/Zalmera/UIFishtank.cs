/*
 * Rebuilds saved fish on start and runs a three-card prize picker for the fish tank. Start creates
 * one prefab instance per entry in two PlayerPrefs saves: tank fish swim freely, and table fish
 * are pinned in a row. ShowPicker draws three different random fish for the cards. Collect needs
 * two taps on the same card: the first reveals that fish, and the second adds it to the tank and
 * hides the picker. Every call to Collect ends by asking FishTableController to save.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalmera.Utils;
using System.Collections.Generic;
using Zalmera.Model;
using Zalmera.Controller;

namespace Zalmera
{
    public class UIFishtank : MonoBehaviour {
        public FishTableController fishController;
        public ScreenManager      screenManager;

        public Image              btn1, btn2, btn3, fish1, fish2, fish3;
        public Sprite             pressed, notPressed;
        public Sprite[]           fishes;
        public GameObject         fishPrefab;
        public GameObject         fishParent;
        public GameObject         buttons;

        /// <summary>
        /// The three different sprite indices drawn by ShowPicker; Collect reads them back through
        /// FishIndex.
        /// </summary>
        private int firstIndex, secondIndex, thirdIndex;

        void Start() {
            List<Fish> list = new List<Fish>();
            string     save = PlayerPrefs.GetString(FishTableController.TANK_KEY);
            print("### GET SAVE: "+save);
            // An empty or missing save leaves the tank empty; no default fish are created.
            if(string.IsNullOrEmpty(save) == false) {
                list = Utilities.DeserializeObject< List<Fish> >(save);
                foreach(Fish fish in list) {
                    InstantiateFishTank(fish.fishID);
                }
            }
            // Only the local list is emptied; the fish already created stay.
            list.Clear();
            save = PlayerPrefs.GetString(FishTableController.TABLE_KEY);
            if(string.IsNullOrEmpty(save) == false) {
                list = Utilities.DeserializeObject< List<Fish> >(save);
                foreach(Fish fish in list) {
                    // Table fish are positioned by their saved tableOrder, not by their place in
                    // the list.
                    InstantiateFishTable(fish.fishID, fish.tableOrder);
                }
            }
        }

        public void ShowScreen() {
            // Collecting a prize clears this flag, so later visits hide the picker.
            if(DataManager.Instance.ShowPickFishMenu) {
                ShowPicker();
            } else {
                buttons.gameObject.SetActive(false);
            }
        }

        public void ShowPicker() {
            List<int> list = new List<int>();
            // The candidates are indices 0 to 41 inclusive, 42 in all, so fishes must hold at
            // least 42 sprites.
            for(int j=0; j<=41; j++)
                list.Add(j);

            int index = 0;
            index   = list[Random.Range(0, list.Count)];
            // Remove deletes by value, and removing each drawn value guarantees the three fish
            // differ.
            list.Remove(index);
            firstIndex = index;

            index   = list[Random.Range(0, list.Count)];
            list.Remove(index);
            secondIndex = index;

            index   = list[Random.Range(0, list.Count)];
            list.Remove(index);
            thirdIndex = index;

            fish1.sprite = fishes[firstIndex];
            fish2.sprite = fishes[secondIndex];
            fish3.sprite = fishes[thirdIndex];

            buttons.gameObject.SetActive(true);
        }

        /// <summary>
        /// fish123 is the card number, 1, 2 or 3.
        /// </summary>
        public void Collect(int fish123) {
            Image btn = null;
            switch (fish123) {
                case 1: btn = btn1; break;
                case 2: btn = btn2; break;
                case 3: btn = btn3; break;
            }
            // A second tap on a revealed card collects it. A tap on an unrevealed card reveals it,
            // so several cards can be revealed before one is collected.
            if(btn.sprite == pressed) {
                SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Select Fish Tank Prize", 1, false, false, true);
                InstantiateFishTank( FishIndex(fish123) );
                DataManager.Instance.ShowPickFishMenu = false;

                // Resets all three cards for the next picker: the buttons become unpressed and the
                // fish images fully transparent.
                btn1.sprite = btn3.sprite = btn2.sprite = notPressed;
                SetFishSprite(fish1);
                SetFishSprite(fish2);
                SetFishSprite(fish3);
                buttons.gameObject.SetActive(false);
            } else {
                if(btn != null) {
                    btn.sprite = pressed;
                }
                switch (fish123) {
                    case 1: 
                        // Alpha 1 shows the fish image; SetFishSprite's default alpha of 0 hides
                        // it.
                        SetFishSprite(fish1, 1);
                        SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Open Fish Tank Prize 1", 1, false, false, true);
                        break;
                    case 2: 
                        SetFishSprite(fish2, 1);
                        SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Open Fish Tank Prize 2", 1, false, false, true);
                        break;
                    case 3: 
                        SetFishSprite(fish3, 1);
                        SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Open Fish Tank Prize 3", 1, false, false, true);
                        break;
                }
            }
            // The save runs after reveals as well, not only after a collect.
            fishController.SaveFishList();
        }

        private int FishIndex(int fish123) {
            switch(fish123) {
                case 1: return firstIndex;
                case 2: return secondIndex;
                case 3: return thirdIndex;
                // Returns -1 for any other card number.
                default: return -1;
            }
        }

        private void SetFishSprite(Image img, float alpha = 0) {
            img.color = new Color(1,1,1,alpha);
            // SetNativeSize resizes the image to its sprite's own size.
            img.SetNativeSize();
        }

        private void InstantiateFishTank(int indexSprite) {
            GameObject     obj   = Instantiate(fishPrefab);
            PickController pick  = obj.GetComponent<PickController>();
            FishBehaviour  fishB = obj.GetComponent<FishBehaviour>();
            fishB.animationID = indexSprite;
            fishB.fishID	  = indexSprite;
            // Tank fish go into fishTank and start swimming; table fish below go into fishTable
            // and are pinned instead.
            fishController.fishTank.Add(pick);
            pick.defaultParent = fishParent.transform;
            obj.transform.SetParent(fishParent.transform);
            obj.SetActive(true);
            fishB.StartSwin();
        }
        private void InstantiateFishTable(int indexSprite, int order) {
            GameObject     obj   = Instantiate(fishPrefab);
            PickController pick  = obj.GetComponent<PickController>();
            FishBehaviour  fishB = obj.GetComponent<FishBehaviour>();
            fishB.animationID = indexSprite;
            fishB.fishID	  = indexSprite;
            fishController.fishTable.Add(pick);
            pick.defaultParent = fishParent.transform;
            obj.transform.SetParent(fishParent.transform);
            obj.SetActive(true);
            fishB.onTable = true;
            fishB.isFree  = false;
            // Kinematic so physics does not move the fish off the table.
            pick.rigidbody2D.isKinematic = true;
            // The fish is placed at the table origin shifted along x by FISH_OFFSET per order;
            // order 2 lands at twice FISH_OFFSET.
            obj.transform.position = fishController.origin.position+ new  Vector3(FishTableController.FISH_OFFSET*order, 0,0);
        }

        public void ReturnToPreviousScene() {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Button Press", 1, false, false, true);
            // Goes back to whichever scene DataManager recorded as the previous one.
            EventManager.Instance.TriggerChangeScene(DataManager.Instance.PrevScene);
        }
    }
}

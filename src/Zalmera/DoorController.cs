/*
 * Toggles a car's window or door on tap and plays the matching sound and animator clip. While the
 * door is shut, a tap above the door's transform toggles the window; any other tap toggles the
 * door. The driver placeholder accepts drops only while the door is open. When a character sits in
 * that placeholder, a take-out collider follows the door state, and the character's own colliders
 * are switched off. The EventManager place-inside-car event flips the take-out collider and the
 * character's colliders in opposite directions.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera {
    public class DoorController : MonoBehaviour, IClickable {
        public BoxCollider2D      driverPlaceholder;
        public BoxCollider2D      takeOutCollider;
        bool         isWindowOpened = false;
        [HideInInspector]
        public bool  isDoorOpened   = false;

        void Start() {
            EventManager.Instance.OnPlaceInsideCar += HandlePlaceInsideCar;
        }

        void HandlePlaceInsideCar(bool state) {
            if(driverPlaceholder.transform.childCount < 1) return;
            
            takeOutCollider.enabled  = state;
            // The character's colliders are set to the inverse of the take-out collider, so only
            // one of the two is enabled.
            CharactersColliders(!state);
        }

        public void MouseDown() {
            Vector3 vec = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // With the door open, a tap on the upper half closes the door instead of moving the
            // window.
            if(vec.y > transform.position.y && !isDoorOpened) {
                string sound = isWindowOpened ? "Car Window Close" : "Car Window Open";
                SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound, 1, false, false, true);
                GetComponent<Animator>().Play(isWindowOpened ? "CloseWindow" : "OpenWindow");
                isWindowOpened = !isWindowOpened;

            } else {
                string sound = isDoorOpened ? "Car Door Close" : "Car Door Open";
                SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound, 1, false, false, true);
                GetComponent<Animator>().Play(isDoorOpened ? "CloseDoor" : "OpenDoor");
                isDoorOpened = !isDoorOpened;
            }
            driverPlaceholder.enabled = isDoorOpened;

            if(driverPlaceholder.transform.childCount < 1) return;
            
            takeOutCollider.enabled = isDoorOpened;
            // Every tap leaves the character's colliders off; only the place-inside-car event with
            // state false turns them back on.
            CharactersColliders(false);
        }

        public void CloseDoor() {
            string sound = "Car Door Close";
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound, 1, false, false, true);
            GetComponent<Animator>().Play("CloseDoor");
            isDoorOpened = false;
            // As a tap that closes the door: the seat and the take-out no longer accept drops.
            driverPlaceholder.enabled = false;
            if(driverPlaceholder.transform.childCount > 0) takeOutCollider.enabled = false;
        }

        void CharactersColliders(bool state) {
            if(driverPlaceholder.transform.childCount < 1) return;
            foreach(BoxCollider2D collider in driverPlaceholder.transform.GetChildsComponents<BoxCollider2D>()) {
                collider.enabled = state;                
            }
        }

        public void MouseUp() { }

        /// <summary>
        /// Opens the door without a sound, and unlike a tap it leaves the take-out collider as it
        /// was.
        /// </summary>
        public void Init() {
            GetComponent<Animator>().Play("OpenDoor");
            isDoorOpened = true;
            driverPlaceholder.enabled = true;
        }

        void OnDestroy() {
            EventManager.Instance.OnPlaceInsideCar -= HandlePlaceInsideCar;
        }
    }
}

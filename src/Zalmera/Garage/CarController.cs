/*
 * Runs the garage car sequence from the gate toggle, using Invoke by method name to chain the
 * steps. Each step is cancelled with CancelInvoke using the same name. Opening the gate with both
 * tire holders filled starts the engine after 1.5 s and drives the car out after 6 s. The car
 * drives back in 8 s after leaving, and the gate is closed 3 s after that by calling its mouse-up
 * handlers. Closing the gate, or dropping the jack on a CrickTarget, cancels the pending start,
 * loop and drive-out steps and stops the engine sounds. All sounds are muted outside the Garage
 * scene.
 */
using UnityEngine;
using Zalmera.Controller;
using Zalmera.Model;

namespace Zalmera.Garage {
    public class CarController : MonoBehaviour {
        const float engineStartTimer    = 1.5f;
        const float carLeaveTimer       = 6f;
        const float carReturnTimer      = 8f;

        public GameObject   toggleGate;
        public Transform    tireHolderLeft;
        public Transform    tireHolderRight;
        public CrickController crickController;
        public Transform    syrenPlaceHolder;
        public SpriteRenderer backgroundRight;
        public SpriteRenderer lightSwitch;
        public SpriteRenderer[] gateLights;
        public ParticleSystem[] bubbles;
        public DoorController[] carDoors;

        AudioController       engineStartSound;
        AudioController       engineLoopSound;
        AudioController       brokenEngineSound;
        AudioController       driveOutSound;
        AudioController       carSyren;

        AnimController  gateAnimController;
        PickController  crickPickController;
        BoxCollider2D   gateBoxCollider2D;
        Animator        carAnimator;

        void Start() {
            carAnimator = GetComponent<Animator>();
            gateAnimController  = toggleGate.GetComponent<AnimController>();
            gateBoxCollider2D   = toggleGate.GetComponent<BoxCollider2D>();
            gateAnimController.TriggerMouseUp       += OnGateMouseUp;
            EventManager.Instance.OnChangeScene     += HandleSceneChange;
            crickPickController = crickController.GetComponent<PickController>();
            crickPickController.TriggerAction += CrickTargetAction;

            // The engine sounds are created once and attached to this transform; the drive-out
            // sound uses volume 1 and the others 0.7.
            engineStartSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Car Engine Start", 0.7f, false, transform);
            engineLoopSound  = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Car Engine Loop", 0.7f, true, transform);
            brokenEngineSound= SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Car Engine Trying to Start", 0.7f, false, transform);
            driveOutSound    = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Car Drive Away b", 1, false, transform);
        }

        void HandleSceneChange(Scene newScene) {
            // Any scene other than Garage sets all four sounds to 0, along with the mounted siren;
            // returning to Garage sets them to 1.
            int volume = newScene == Scene.Garage ? 1 : 0;
            engineStartSound.Volume     = volume;
            engineLoopSound.Volume      = volume;
            brokenEngineSound.Volume    = volume;
            driveOutSound.Volume        = volume;
            
            // Only the first child of the siren holder is treated as the siren.
            if(syrenPlaceHolder.childCount > 0) {
                syrenPlaceHolder.GetChild(0).GetComponent<SirenSounds>().SirenVolume(volume);
            }
        }

        void CrickTargetAction(Collider2D collider) {
            // Drops on any other tag are ignored. A jack placed under the car mid-sequence stops
            // the engine and keeps the car from leaving.
            if(!collider.CompareTag("CrickTarget")) return;

            StopEngineSound();
            CancelInvoke("CarEngineStart");
            CancelInvoke("CarEngineLoop");
            CancelInvoke("DriveOut");
        }

        void OnGateMouseUp() {
            // When the toggle is true the sequence is scheduled; when it is false the pending
            // steps are cancelled and the engine stops after the same 1.5 s delay.
            if(gateAnimController.animator.GetBool("toggle")) {
                // Without both wheels mounted, opening the gate schedules nothing.
                if(tireHolderLeft.childCount < 1 ||
                   tireHolderRight.childCount < 1  ) {
                    return;
                }
                // Cancels a stop still pending from an earlier close, so it cannot cut off the new
                // start.
                CancelInvoke("StopEngineSound");
                Invoke("CarEngineStart", engineStartTimer);
                Invoke("DriveOut", carLeaveTimer);

            } else {
                CancelInvoke("CarEngineStart");
                CancelInvoke("CarEngineLoop");
                CancelInvoke("DriveOut");
                Invoke("StopEngineSound", engineStartTimer);
            }
        }

        void DriveOut() {
            // Gate taps stay ignored from here until EnableGate turns the collider back on.
            gateBoxCollider2D.enabled = false;
            CloseCarDoors();
            if(syrenPlaceHolder.childCount > 0) {
                // Stopping before playing restarts the siren from the beginning as the car leaves.
                syrenPlaceHolder.GetChild(0).GetComponent<SirenSounds>().StopSirenSound();
                syrenPlaceHolder.GetChild(0).GetComponent<SirenSounds>().PlaySirenSound();
            }
            ClearBubble();
            driveOutSound.Play();
            engineLoopSound.Stop();
            carAnimator.Play("DriveOut");
            // The return is timed from the departure: DriveIn runs 8 s after DriveOut, and the
            // gate closes 3 s after that.
            Invoke("DriveIn", carReturnTimer);
        }

        void DriveIn() {
            carAnimator.Play("DriveIn");
            Invoke("CloseGarageDoor", 3f);
        }

        void CloseGarageDoor() {
            // Closes the gate through the same mouse-up handlers a tap reaches, for both the
            // animation and the toggle sound.
            toggleGate.GetComponent<AnimController>().OnMouseUp();
            toggleGate.GetComponent<ToggleSoundController>().OnMouseUp();
        }

        void BackgroundLayer(string layer) {
            backgroundRight.sortingLayerName = layer;
            lightSwitch.sortingLayerName = layer;
            foreach(SpriteRenderer light in gateLights) {
                light.sortingLayerName = layer;
            }
        }

        void ClearBubble() {
            foreach(ParticleSystem bubble in bubbles) {
                bubble.Stop();
                // Clear also removes bubbles that were already emitted, not just new emission.
                bubble.Clear();
            }
        }

        void CloseCarDoors() {
            foreach(DoorController door in carDoors) {
                // Only open doors are closed, so closed doors do not replay the close sound.
                if(door.isDoorOpened) {
                    door.CloseDoor();
                }
            }
        }

        void CarEngineStart() {
            // The wheels and jack are rechecked because they can change during the 1.5 s delay. On
            // failure the drive-out is cancelled and only the failed-start sound plays; the loop
            // was never scheduled.
            if(tireHolderLeft.childCount < 1 ||
               tireHolderRight.childCount < 1 ||
               crickController.isUnderCar ) {
                CancelInvoke("DriveOut");
                BrokenEngineStart();
                return;
            }
            CloseCarDoors();
            // The loop starts 3 s after the start sound, which is 4.5 s after the gate opened and
            // before the drive-out at 6 s.
            Invoke("CarEngineLoop", 3);
            // Stops any running engine sound first so the start sound does not overlap a loop that
            // is already playing.
            StopEngineSound();
            if(!engineStartSound.IsPlaying) {
                engineStartSound.Play();
            }
        }

        void CarEngineLoop() {
            if(!engineLoopSound.IsPlaying) {
                engineLoopSound.Play();
            }
        }

        void BrokenEngineStart() {
            if(!brokenEngineSound.IsPlaying) {
                brokenEngineSound.Play();
            }
        }

        void StopEngineSound() {
            engineStartSound.Stop();
            engineLoopSound.Stop();
        }

        void StopSyrenSound() {
            if(syrenPlaceHolder.childCount > 0) {
                syrenPlaceHolder.GetChild(0).GetComponent<SirenSounds>().StopSirenSound();
            }
        }

        void EngineSoundOnReturn() {
            if(syrenPlaceHolder.childCount > 0) {
                syrenPlaceHolder.GetChild(0).GetComponent<SirenSounds>().PlaySirenSound();
            }
            engineLoopSound.Play();
        }

        void EnableGate() {
            gateBoxCollider2D.enabled = true;
        }

        void OnDestroy() {
            gateAnimController.TriggerMouseUp       -= OnGateMouseUp;
            EventManager.Instance.OnChangeScene     -= HandleSceneChange;
            crickPickController.TriggerAction       -= CrickTargetAction;
        }
    }
}

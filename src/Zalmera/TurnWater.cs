/*
 * Fills a cup that sits under the dispenser when the dispenser is clicked. A mouse-up does nothing
 * if the TurnWater found from cupPlaceHolder up is already filling, or if no cup is there.
 * Otherwise it locks the cup, plays the pour sound and shows the water drop. One second later,
 * StopFilling sets every child's sprite to fullCup and unlocks the cup. If the cup is still being
 * dragged, StopFilling also moves it back to its PickController's default parent.
 */
using Zalmera.Room2;
using UnityEngine;

namespace Zalmera
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class TurnWater : MonoBehaviour
    {
        public Transform cupPlaceHolder;
        public GameObject waterDrop;
        public Sprite fullCup;
        AudioController waterSound;
        public bool isFilling;

        void Start()
        {
            if (waterSound == null)
            {
                waterSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Fill Paper Cup from Dispenser", 1, true, source: transform, pooled: true);
            }
        }
        void OnMouseUp()
        {
            // GetComponentInParent checks cupPlaceHolder's own object first, then its ancestors.
            if (cupPlaceHolder.GetComponentInParent<TurnWater>() != null)
                if (cupPlaceHolder.GetComponentInParent<TurnWater>().isFilling)
                    return;

            if (cupPlaceHolder.childCount < 1)
                return;

            StartFilling();
            // The fill lasts one second. StopFilling expects the cup to still be under
            // cupPlaceHolder at that point.
            Invoke("StopFilling", 1f);

        }
        void StartFilling()
        {
            isFilling = true;
            // disableMove keeps the player from dragging the cup away during the pour.
            cupPlaceHolder.GetComponentInChildren<Controller.PickController>().disableMove = true;
            waterSound.Play();
            waterDrop.SetActive(true);
        }
        void StopFilling()
        {
            waterDrop.SetActive(false);
            waterSound.Stop();
            foreach (Transform obj in cupPlaceHolder)
            {
                obj.GetComponent<SpriteRenderer>().sprite = fullCup;
            }
            cupPlaceHolder.GetComponentInChildren<Controller.PickController>().disableMove = false;
            // A cup that is still being held is reparented to its default parent, so it no longer
            // sits under the dispenser.
            if (cupPlaceHolder.GetComponentInChildren<WaterCup>().isBeingDragged)
                cupPlaceHolder.GetComponentInChildren<WaterCup>().transform.SetParent(cupPlaceHolder.GetComponentInChildren<Controller.PickController>().defaultParent);
            isFilling = false;
        }

    }
}

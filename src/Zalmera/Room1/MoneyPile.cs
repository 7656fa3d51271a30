/*
 * Lets the player take bills back out of the open safe. A mouse-down does nothing unless safeDoor
 * reports open and at least one placesInSafe slot is active. Otherwise it spawns a moneyBill copy
 * at the mouse position, wired to the same slots and bag objects, and hides the top slot by
 * decrementing SafeRightPile. MoneyBill increments the same counter when a bill is dropped back,
 * so the two classes share that slot index.
 */
using UnityEngine;

namespace Zalmera.Room1
{
    public class MoneyPile : MonoBehaviour
    {
        public SafeDoor safeDoor;
        public GameObject moneyBill;
        public GameObject[] placesInSafe;
        public GameObject fullBag;
        public GameObject emptybag;

        Controller.PickController pc;
        Vector3 spawnPosition;

        void Awake()
        {

        }

        void Start()
        {

        }

        void OnMouseDown()
        {
            if (!safeDoor.isOpen)
                return;

            if (!VerifyIfIsMoneyInSafe())
                return;

            GeneratePrefab();
            HideBillInSafe();
        }

        bool VerifyIfIsMoneyInSafe()
        {
            foreach (GameObject obj in placesInSafe)
            {
                if (obj.activeSelf)
                    return true;
            }
            return false;
        }

        void GeneratePrefab()
        {
            // Z is set to 0 so the spawned bill sits on the 2D plane whatever depth the mouse
            // position carries.
            spawnPosition = new Vector3(Controller.InputManager.Instance.GetMousePosition.x, Controller.InputManager.Instance.GetMousePosition.y, 0);
            var billClone = Instantiate(moneyBill, spawnPosition, Quaternion.identity);
            billClone.GetComponent<MoneyBill>().cashStack = placesInSafe;
            billClone.GetComponent<MoneyBill>().fullBag = fullBag;
            billClone.GetComponent<MoneyBill>().emptyBag = emptybag;
            // Taken from the safe, not the bag, so picking it up draws nothing from the bag.
            billClone.GetComponent<MoneyBill>().isClone = true;

            // Makes the copy a root object and forces it visible and active, whatever state the
            // moneyBill template was saved in.
            billClone.transform.parent = null;
            billClone.GetComponent<SpriteRenderer>().enabled = true;
            billClone.SetActive(true);
        }

        void HideBillInSafe()
        {
            // Decrements first: with three stacks showing the counter is 3, so slot 2, the topmost
            // one, is hidden.
            Model.DataManager.Instance.SafeRightPile -= 1;

            // Clamps at 0 so the index stays valid; at zero, slot 0 is hidden again.
            if (Model.DataManager.Instance.SafeRightPile < 0)
                Model.DataManager.Instance.SafeRightPile = 0;

            placesInSafe[Model.DataManager.Instance.SafeRightPile].SetActive(false);
        }
    }
}

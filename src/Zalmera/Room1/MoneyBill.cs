/*
 * Moves banknotes between a bag and a safe, keeping the counts in DataManager. The first click on
 * a bag bill leaves a hidden copy at its start position while fewer than four bills have been
 * taken. That click also counts the bill in RightBagMoney and marks the bill so later clicks only
 * play the sound. When the count reaches five, the full bag is swapped for the empty one. When the
 * bill is dropped on a collider whose parent's Animator has toggle set, it reveals the next cash
 * stack slot and destroys itself.
 */
using UnityEngine;

namespace Zalmera.Room1
{
    [RequireComponent(typeof(Controller.PickController))]
    public class MoneyBill : MonoBehaviour
    {
        public GameObject[] cashStack;
        public GameObject fullBag;
        public GameObject emptyBag;
        internal bool isClone;

        Controller.PickController pickController;
        int safeCashCount, pickedUpMoney;
        Vector3 defaultPosition;

        void Awake()
        {
            // Captured in Awake, before any move, so copies spawn where the bill first sat.
            defaultPosition = this.transform.position;
        }

        void Start()
        {
            pickController = GetComponent<Controller.PickController>();
            pickController.TriggerMouseDown += MouseDown;
            pickController.TriggerAction += TargetAction;
        }
        void MouseDown()
        {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Money Bag Pick Up Note");
            // Copies that were already counted, and bills taken from the safe, skip the bag
            // bookkeeping but still play the sound.
            if (isClone)
                return;

            // The check uses the count before the increment. Clicks made at counts 0 to 3 leave a
            // copy and the click at 4 leaves none, so five bills in total leave the bag.
            if (Model.DataManager.Instance.RightBagMoney < 4)
            {
                var clone = Instantiate(this.gameObject, defaultPosition, Quaternion.identity);
                clone.transform.parent = GetComponent<Controller.PickController>().defaultParent;
                clone.GetComponent<SpriteRenderer>().enabled = false;
            }

            Model.DataManager.Instance.RightBagMoney += 1;
            // Set after the copy is made, so this bill marks itself only once its replacement
            // exists.
            isClone = true;

            if (Model.DataManager.Instance.RightBagMoney != 5)
                return;
            
                this.fullBag.SetActive(false);
                this.emptyBag.SetActive(true);   
        }
        void TargetAction(Collider2D col)
        {        
         print("### MONEY BILL - col " + col.gameObject.name);        
          // Looks for the Animator on the hit collider's parent and returns when there is none.
          Animator an = col.transform.parent.GetComponent<Animator>();
        if (an == null)
            return;

        if (an.GetBool("toggle") == true)
        {
            ShowCash();
            Destroy(this.gameObject);

        }
        }
    
        void ShowCash()
        {
           // SafeRightPile is the index of the next empty slot; showing that slot and then
           // incrementing keeps the counter equal to the number of visible stacks.
           cashStack[Model.DataManager.Instance.SafeRightPile].SetActive(true);
           Model.DataManager.Instance.SafeRightPile+=1;
        }
    }
}

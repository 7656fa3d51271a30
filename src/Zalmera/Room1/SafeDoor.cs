/*
 * Opens or closes the safe after a run of clicks. The first three mouse-ups play safeSounds in
 * order. The fourth and every later one toggle isOpen, show or hide moneyPile and flip the
 * animator's toggle flag, then play an open or close sound. Closing resets the counter, so
 * reopening needs three clicks again.
 */
using UnityEngine;

namespace Zalmera.Room1
{
    public class SafeDoor : MonoBehaviour
    {
        const string param = "toggle";
        public MoneyPile moneyPile;
        public bool isOpen;
        public string[] safeSounds;
        Animator animator;
        Controller.AnimController ac;
        int clickCount;
        void Start()
        {
            animator = GetComponent<Animator>();        
        }
        void OnMouseUp()
        {
            if (clickCount < 3)
            {
                // Indexes 0 to 2, so safeSounds needs at least three entries.
                SoundManager.Instance.Play(SoundManager.SoundType.Effect, safeSounds[clickCount]);
                clickCount++;
            }
            else
            {
                ToggleState();
            }
        }
        void ToggleState()
        {
           
            isOpen = !isOpen;
            moneyPile.gameObject.SetActive(isOpen);
           
            // The animator flag is flipped on its own, separately from isOpen; the sound and the
            // counter reset follow the flag.
            bool state = !animator.GetBool(param);
         
            animator.SetBool(param, state);
           
            if (!state)
                clickCount = 0;
           

            string sound = state ? "Safe Open" : "Safe Close";
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound);
        }
    }
}

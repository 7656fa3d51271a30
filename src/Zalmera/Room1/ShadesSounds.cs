/*
 * Plays a blinds sound whenever the attached AnimController reports a toggle: Blinds Down when the
 * flag passed in is true and Blinds Up otherwise. The handler is removed on destroy.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room1
{
    [RequireComponent(typeof(AnimController))]
    public class ShadesSounds : MonoBehaviour
    {
        AnimController ac;
        void Start()
        {
            ac = GetComponent<AnimController>();
            ac.OnToggleAction += PlayShadesSound;
        }

        void PlayShadesSound(bool closed)
        {
            string sound = closed ? "Blinds Down" : "Blinds Up";        
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound);   

        }
        void OnDestroy()
        {
            ac.OnToggleAction -= PlayShadesSound;
        }
    }
}

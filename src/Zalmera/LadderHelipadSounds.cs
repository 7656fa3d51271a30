/*
 * Plays a ladder sound each time the sibling AnimController raises OnToggleAction. closed true
 * plays the coming-down clip, and false plays the going-up clip. The handler is removed when the
 * object is destroyed.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera
{
    [RequireComponent(typeof(AnimController))]
    public class LadderHelipadSounds : MonoBehaviour
    {
        AnimController ac;

        void Start()
        {
            ac = GetComponent<AnimController>();
            ac.OnToggleAction += PlayLadderSound;
        }

        void PlayLadderSound(bool closed)
        {
            string sound = closed ? "Ladder Comes Down" : "Ladder Goes Up";
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound, 1f, false);
        }

        void OnDestroy()
        {
            ac.OnToggleAction -= PlayLadderSound;
        }
    }

}

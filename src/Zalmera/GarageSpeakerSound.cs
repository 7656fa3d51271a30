/*
 * Each click toggles a garage announcement between playing and stopped. The AudioController is
 * static, so all instances share it. Only the first Start creates it, tied to that instance's
 * transform. Each instance keeps its own state, so two speakers can disagree about whether the
 * next click plays or stops.
 */
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera
{
    public class GarageSpeakerSound : MonoBehaviour, IClickable
    {
        static AudioController speakerSound;
        bool state = true;

        private void Start()
        {
            if (speakerSound == null)
            {
                speakerSound = SoundManager.Instance.Init(SoundManager.SoundType.Effect, "Garage Speaker Announcement 1 e v2", 1, false, transform);
            }
        }

        #region IClickable implementation

        public void MouseDown()
        {
        }

        /// <summary>
        /// The toggle happens on release; MouseDown does nothing.
        /// </summary>
        public void MouseUp()
        {
            if (state)
            {
                speakerSound.Play();
            }
            else
            {
                speakerSound.Stop();
            }

            state = !state;
        }

        #endregion
    }
}

/*
 * Fades a shade sprite over the room according to the light switch and the blinds. Mouse-up events
 * from both AnimControllers lead to MouseUp, which fades the shade to half alpha only when both
 * toggle flags are false and clears it otherwise. The switch also shows or hides the top light
 * sprites and plays an on or off click. Each change stops the running fade before starting a new
 * one.
 */
using System.Collections;
using UnityEngine;
using Zalmera.Controller;

namespace Zalmera.Room1
{
    public class RoomLight : MonoBehaviour
    {
        public AnimController lightSwitch;
        public AnimController roomBlinds;
        public SpriteRenderer[] topLights;

        SpriteRenderer roomLightShade;
        void Start()
        {
            roomLightShade = this.GetComponent<SpriteRenderer>();
            lightSwitch.TriggerMouseUp += MouseUpSwitch;
            roomBlinds.TriggerMouseUp += MouseUp;
        }
        void MouseUpSwitch()
        {
            Animator anim = lightSwitch.GetComponent<Animator>();
            SwitchTopLights(anim.GetBool("toggle"));
            string sound = anim.GetBool("toggle") ? "Light Switch 2 - On" : "Light Switch 2 - Off";
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound);
            MouseUp();
        }
        void MouseUp()
        {
            Animator lightAnimator = lightSwitch.GetComponent<Animator>();
            Animator blindAnimator = roomBlinds.animator;
            StopAllCoroutines();
            // Both toggles false fades the shade in to alpha 0.5; if either one is true, the shade
            // fades out to 0.
            if (!lightAnimator.GetBool("toggle") && !blindAnimator.GetBool("toggle"))
                StartCoroutine("SwitchLight", false);
            else
                StartCoroutine("SwitchLight", true);
        }
        void SwitchTopLights(bool state)
        {
            foreach (var light in topLights)
            {
                // A true toggle hides the top lights, so they show only while the switch's toggle
                // is false.
                light.enabled = !state;
            }
        }
        IEnumerator SwitchLight(bool state)
        {
            float t = 0;
            // Starts from the current alpha, so a fade interrupted midway continues from where it
            // stopped.
            float cAlpha = roomLightShade.color.a;
            while (t <= 1)
            {
                // At 7 per second the fade takes about 0.14 s.
                t += Time.deltaTime * 7;
                float targetAlpha = Mathf.Lerp(cAlpha, state ? 0 : 0.5f, t);
                // The colour is reset to white each frame, so only the alpha of the shade carries
                // over.
                roomLightShade.color = new Color(1f, 1f, 1f, targetAlpha);
                yield return null;

            }
        }

    }
}

using UnityEngine;

namespace Zalmera.Room3
{
    /// <summary>
    /// The prison cell's light: a click switches its light sprites on or off.
    /// </summary>
    public class CellLight : MonoBehaviour
    {
        public SpriteRenderer[] lights;
        bool isOn;

        /// <summary>
        /// Starts with the light on.
        /// </summary>
        public void Init()
        {
            SwitchLight(true);
        }

        void OnMouseUp()
        {
            SwitchLight(!isOn);
            string sound = isOn ? "Light Switch 2 - On" : "Light Switch 2 - Off";
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound);
        }

        void SwitchLight(bool state)
        {
            isOn = state;
            foreach (var light in lights)
            {
                light.enabled = state;
            }
        }
    }
}

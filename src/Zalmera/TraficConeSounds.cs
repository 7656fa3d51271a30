/*
 * Plays the cone drop effect once for each collision that begins on this object.
 */
using UnityEngine;

namespace Zalmera
{
    public class TraficConeSounds : MonoBehaviour
    {
        void OnCollisionEnter2D(Collision2D coll)
        {
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Traffic Cone Drop", 1, false);
        }
    }
}

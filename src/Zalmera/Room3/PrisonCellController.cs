using UnityEngine;

namespace Zalmera.Room3
{
    /// <summary>
    /// The prison cell's door: a click opens or shuts it, showing the matching sprite.
    /// </summary>
    [RequireComponent(typeof(SpriteRenderer))]
    public class PrisonCellController : MonoBehaviour
    {
        public Sprite openDoor;
        public Sprite closedDoor;
        bool isOpen;

        /// <summary>
        /// Starts with the door shut.
        /// </summary>
        public void Init()
        {
            SetDoor(false);
        }

        void OnMouseUp()
        {
            SetDoor(!isOpen);
            string sound = isOpen ? "Cell Door Open" : "Cell Door Close";
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, sound, 1, false, false, true);
        }

        void SetDoor(bool open)
        {
            isOpen = open;
            GetComponent<SpriteRenderer>().sprite = open ? openDoor : closedDoor;
        }
    }
}

/*
 * Takes a photo of the character placed under the camera. A click does nothing unless
 * shotPlaceholder has a child. Otherwise it reads the first child's name, maps that name to a
 * sprite index, shows the sprite in the preview, starts the animation and plays a shutter sound.
 * Half a second later GeneratePickImage spawns a pickable copy of the photo under the camera and
 * resets the animation flag. On the first photo only, it also reveals the hidden heart.
 */
using UnityEngine;

namespace Zalmera.Room2
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class CameraShot : MonoBehaviour
    {
        public Transform shotPlaceholder;
        public SpriteRenderer picture;
        public GameObject picturePrefab;
        public GameObject hiddenHeart;
        public Sprite[] sprites;

        Animator animator;
        /// <summary>
        /// Makes the heart appear only once, however many photos are taken.
        /// </summary>
        bool heartConsumed;
        /// <summary>
        /// Set in OnMouseDown and read again in GeneratePickImage, so the preview and the spawned
        /// copy use the same character.
        /// </summary>
        string characterName;
        void Start()
        {
            animator = GetComponent<Animator>();
        }
        public void GeneratePickImage()
        {
            var prefab = Instantiate(picturePrefab, picture.transform.position, Quaternion.identity);
            // Turns off the generic pick-up sound on the spawned photo.
            prefab.GetComponent<Controller.PickController>().hasGeneralPickupSound = false;
            prefab.GetComponent<SpriteRenderer>().sprite = sprites[ScreenshotID(characterName)];
            prefab.transform.SetParent(this.transform);
            animator.SetBool("toggle", false);

            if (!heartConsumed)
            {
                heartConsumed = true;
                hiddenHeart.SetActive(true);
            }
        }
        void OnMouseDown()
        {
            if (shotPlaceholder.childCount < 1)
                return;

            characterName = shotPlaceholder.GetChild(0).name;
            picture.sprite = sprites[ScreenshotID(characterName)];
            animator.SetInteger("Screenshot", 0);          
            animator.SetBool("toggle", true);
            // Called by method name, so renaming GeneratePickImage would silently stop the copy
            // from appearing.
            Invoke("GeneratePickImage", 0.5f);
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Take Picture");
        }
        /// <summary>
        /// Maps a character name to an index in sprites, and any unknown name gives 0. Doctor maps
        /// to 14, so sprites needs at least 15 entries. The order is not alphabetical: BoyTeen
        /// returns 8, GirlTeen 9 and Detective 10.
        /// </summary>
        int ScreenshotID(string name)
        {
            switch (name)
            {
                case "Burglar1":
                    return 1;
                case "Burglar2":
                    return 2;
                case "Cop":
                    return 3;
                case "Officer":
                    return 4;
                case "Boy":
                    return 5;
                case "Girl":
                    return 6;
                case "Woman":
                    return 7;
                case "Detective":
                    return 10;
                case "GirlTeen":
                    return 9;
                case "BoyTeen":
                    return 8;
                case "CopWoman":
                    return 11;
                case "Teacher":
                    return 12;
                case "Salesman":
                    return 13;
                case "Doctor":
                    return 14;
                default:
                    return 0;
            }
        }
    }
}

/*
 * Holds three overlay GameObject references and publishes the component through a static field.
 */
using Zalmera.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Zalmera
{
    public class UIController : MonoBehaviour
    {
        public static UIController Instance;

        [Header("Overlay")]
        public GameObject IngameOverlay;
        public GameObject FishtankOverlay;
        public GameObject MenuOverlay;

        private void Awake()
        {
            // Each Awake overwrites this field, so the last instance to wake wins; it stays null
            // before any Awake.
            Instance = this;
        }
    }
}

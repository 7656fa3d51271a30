/*
 * On mouse down, copies this object's HitName into the shared static currentScreen; mouse up does
 * nothing.
 */
using UnityEngine;

namespace Zalmera.Controller
{
    public class AnalyticsSendScreenHit : MonoBehaviour, IClickable  {
        public string HitName = "MainMenu";
        public static string currentScreen = string.Empty;

        public void MouseDown()
        {
            currentScreen = HitName;
        }

        public void MouseUp()
        {

        }
    }
}

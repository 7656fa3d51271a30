/*
 * Empty drag handler; dragging a tire runs no code here.
 */
using UnityEngine;

namespace Zalmera
{
    public class Tire : MonoBehaviour
    {
        void OnMouseDrag()
        {
        }
    }
}

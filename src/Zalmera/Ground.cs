/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;


namespace Zalmera
{
    public class Ground : MonoBehaviour
    {
        void Start()
        {
        }
    }
}

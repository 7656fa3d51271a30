/*
 * Holds a single sortOrder integer set in the Inspector and has no behaviour of its own.
 */
using UnityEngine;

namespace Zalmera
{
    public class OverriderSortOrder : MonoBehaviour
    {
        public int sortOrder;

    }
}

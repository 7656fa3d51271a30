/*
 * Serializable value type pairing a fish ID with a table order number.
 */
using UnityEngine;
namespace Zalmera.Controller
{
    [System.Serializable]
    struct Fish
    {
        public int fishID;
        public int tableOrder;
    }
}

/*
 * Serializable transform with a target position; the internal defaultPosition is skipped by
 * Unity's serializer.
 */
using UnityEngine;

namespace Zalmera.Room1
{
    [System.Serializable]
    public struct Bodypart
    {
        public Transform part;
        public Vector3 newPosition;
        internal Vector3 defaultPosition;
    }
}

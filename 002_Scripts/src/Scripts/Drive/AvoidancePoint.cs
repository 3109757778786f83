/*
 * Serializable inspector data that pairs a transform with a no-go radius (default 1) and a radius
 * (default 1.5).
 */
using UnityEngine;


namespace Scripts.Drive
{
    [System.Serializable]
    public class AvoidancePoint
    {
        public Transform Transform;
        public float _noGoRadius = 1f;
        public float _radius = 1.5f;

        public AvoidancePoint()
        { }
    }
}

// Stand-in for UnityEngine.Ray: an origin and a normalized direction.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Normalizes the direction on construction and on assignment, as Unity does.
    /// </summary>
    [Serializable]
    public struct Ray
    {
        private Vector3 rayOrigin;
        private Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        public Vector3 origin
        {
            get { return rayOrigin; }
            set { rayOrigin = value; }
        }

        public Vector3 direction
        {
            get { return rayDirection; }
            set { rayDirection = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return rayOrigin + rayDirection * distance;
        }
    }
}

// Stand-in for Unity (UnityEngine): Bounds, Ray — axis-aligned box and ray.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's min, max, Contains and Encapsulate are absent here.
    /// </summary>
    [Serializable]
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size => extents * 2f;
    }

    public struct Ray
    {
        Vector3 m_Direction;
        public Vector3 origin;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 direction => m_Direction;
        public Vector3 GetPoint(float distance) => origin + m_Direction * distance;
    }
}

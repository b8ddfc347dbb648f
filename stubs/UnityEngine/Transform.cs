// Stand-in for the Unity engine's Transform (no Unity here): a place in the hierarchy, a position
// composed with the parent's position and scale, a scale, and a rotation about the z axis.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World position and scale are recomputed on every read from the chain of parents.
    /// </summary>
    public sealed class Transform : Component, IEnumerable<Transform>
    {
        private readonly List<Transform> children = new List<Transform>();
        private float angle;
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        private Vector3 worldScale => parent == null ? localScale : Scale(parent.worldScale, localScale, false);

        public Vector3 position
        {
            // Unlike Unity, a parent's rotation does not turn this offset; only its position and
            // scale apply.
            get => parent == null ? localPosition : parent.position + Scale(parent.worldScale, localPosition, false);
            set => localPosition = parent == null ? value : Scale(parent.worldScale, value - parent.position, true);
        }

        private static Vector3 Scale(Vector3 s, Vector3 v, bool divide) => divide
            ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z)
            : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle);
            set => angle = value.z;
        }

        /// <summary>Read back in 0..360, as the engine does.</summary>
        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, (angle % 360 + 360) % 360);
            set => angle = value.z;
        }

        public Vector3 up
        {
            get
            {
                double rad = angle * System.Math.PI / 180;
                return new Vector3((float)-System.Math.Sin(rad), (float)System.Math.Cos(rad), 0);
            }
        }

        public IEnumerator<Transform> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

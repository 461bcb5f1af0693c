// Stand-in for the engine's transforms. Rotation is kept as Euler angles; positions of children
// follow their parents' position and yaw.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = Wrap(value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        /// <summary>
        /// Only the parent's yaw turns a child's offset, and pitch, roll and scale are ignored,
        /// unlike Unity, which applies the full rotation and scale of each parent.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Yaw(parentTransform.eulerAngles.y, localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Parent and local angles are added axis by axis, which matches Unity's quaternion
        /// composition only for turns about one axis.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? euler : Wrap(parentTransform.eulerAngles + euler); }
            set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        /// <summary>
        /// relativeTo is ignored and the angles are always added to the local angles, unlike Unity,
        /// which turns about the world axes for Space.World.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            localEulerAngles += eulers;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Yaw(-eulerAngles.y, point - position);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldAngles = eulerAngles;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                EngineHost.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else
                EngineHost.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
            }
            if (wasActive && !gameObject.activeInHierarchy)
                EngineHost.StopInactiveRoutines();
            else if (!wasActive && gameObject.activeInHierarchy && !EngineHost.Suppressed)
                EngineHost.Activate(gameObject);
        }

        internal void CopyPlace(Transform old)
        {
            parentTransform = old.parentTransform;
            localPosition = old.localPosition;
            euler = old.euler;
            localScale = old.localScale;
            children.AddRange(old.children);
            foreach (var child in children)
                child.parentTransform = this;
            if (parentTransform != null)
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
        }

        private static Vector3 Wrap(Vector3 v)
        {
            return new Vector3((v.x % 360 + 360) % 360, (v.y % 360 + 360) % 360, (v.z % 360 + 360) % 360);
        }

        private static Vector3 Yaw(float degrees, Vector3 v)
        {
            var r = degrees * Math.PI / 180;
            var cos = (float)Math.Cos(r);
            var sin = (float)Math.Sin(r);
            return new Vector3(v.x * cos + v.z * sin, v.y, -v.x * sin + v.z * cos);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect { get; set; }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }
}

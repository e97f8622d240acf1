// Stand-in for UnityEngine.Transform, written for this project (Dinocide scripts on .NET); not Unity's code.
// Position, rotation and scale local to the parent, the world values computed through the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();

        private Transform parentTransform;

        private Vector3 localPositionValue = Vector3.zero;

        private Quaternion localRotationValue = Quaternion.identity;

        private Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition
        {
            get { return this.localPositionValue; }
            set { this.localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return this.localRotationValue; }
            set { this.localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return this.localScaleValue; }
            set { this.localScaleValue = value; }
        }

        public Vector3 position
        {
            get
            {
                return this.parentTransform == null
                           ? this.localPositionValue
                           : this.parentTransform.TransformPoint(this.localPositionValue);
            }

            set
            {
                this.localPositionValue = this.parentTransform == null
                                              ? value
                                              : this.parentTransform.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return this.parentTransform == null
                           ? this.localRotationValue
                           : this.parentTransform.rotation * this.localRotationValue;
            }

            set
            {
                this.localRotationValue = this.parentTransform == null
                                              ? value
                                              : Quaternion.Inverse(this.parentTransform.rotation) * value;
            }
        }

        internal Vector3 lossyScale
        {
            get
            {
                return this.parentTransform == null
                           ? this.localScaleValue
                           : Multiply(this.parentTransform.lossyScale, this.localScaleValue);
            }
        }

        public Vector3 right
        {
            get { return this.rotation * Vector3.right; }
        }

        public Transform parent
        {
            get { return this.parentTransform; }
            set { this.SetParent(value, true); }
        }

        public Transform root
        {
            get { return this.parentTransform == null ? this : this.parentTransform.root; }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public void SetParent(Transform newParent)
        {
            this.SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = this.position;
            var worldRotation = this.rotation;
            var worldScale = this.lossyScale;
            this.DetachFromParent();
            this.parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }

            if (worldPositionStays)
            {
                this.position = worldPosition;
                this.rotation = worldRotation;
                this.localScaleValue = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }

            this.gameObject.RefreshHierarchy();
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>
        /// Only direct children are matched, by their whole name; Unity's Find also takes a path
        /// such as "a/b" and walks down through the children.
        /// </summary>
        public Transform Find(string childName)
        {
            return this.children.Find(c => c.name == childName);
        }

        public Transform FindChild(string childName)
        {
            return this.Find(childName);
        }

        public void Translate(Vector3 translation)
        {
            this.Translate(translation, Space.Self);
        }

        public void Translate(float x, float y, float z)
        {
            this.Translate(new Vector3(x, y, z), Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            this.position += relativeTo == Space.World ? translation : this.rotation * translation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            this.localRotationValue = this.localRotationValue * Quaternion.AngleAxis(angle, axis);
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return this.position + this.rotation * Multiply(this.lossyScale, point);
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return this.TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Divide(Quaternion.Inverse(this.rotation) * (point - this.position), this.lossyScale);
        }

        public IEnumerator GetEnumerator()
        {
            return this.children.ToArray().GetEnumerator();
        }

        internal void DetachFromParent()
        {
            this.parentTransform?.children.Remove(this);
            this.parentTransform = null;
        }

        internal void TakeOver(Transform old)
        {
            this.localPositionValue = old.localPositionValue;
            this.localRotationValue = old.localRotationValue;
            this.localScaleValue = old.localScaleValue;
            this.parentTransform = old.parentTransform;
            if (this.parentTransform != null)
            {
                var index = this.parentTransform.children.IndexOf(old);
                this.parentTransform.children[index] = this;
            }

            foreach (var child in old.children)
            {
                child.parentTransform = this;
                this.children.Add(child);
            }
        }

        private static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}

// Stand-in for UnityEngine.Renderer, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds what would be drawn: enabled, sorting, material; bounds are its local box placed by the transform.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool enabledValue = true;

        [System.NonSerialized]
        private Material materialValue;

        internal Renderer()
        {
            this.sortingLayerName = "Default";
            this.localBounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        }

        public bool enabled
        {
            get { return this.enabledValue; }
            set { this.enabledValue = value; }
        }

        public string sortingLayerName { get; set; }

        public int sortingOrder { get; set; }

        /// <summary>The drawn box in local units (art is engine data: a 1x1 unit placeholder).</summary>
        private Bounds localBounds { get; set; }

        /// <summary>The renderer's own material instance, made on first use.</summary>
        public Material material
        {
            get
            {
                if (this.materialValue == null)
                {
                    this.materialValue = new Material();
                }

                return this.materialValue;
            }

            set
            {
                this.materialValue = value;
            }
        }

        public Bounds bounds
        {
            get
            {
                var local = this.localBounds;
                var center = this.transform.TransformPoint(local.center);
                var scale = this.transform.lossyScale;
                var size = new Vector3(
                    Math.Abs(local.size.x * scale.x),
                    Math.Abs(local.size.y * scale.y),
                    Math.Abs(local.size.z * scale.z));
                return new Bounds(center, size);
            }
        }
    }
}

// Stand-in for UnityEngine.LineRenderer, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the points (world) of the line it would draw; its bounds enclose them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= this.positions.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            this.positions[index] = position;
        }

        public override Bounds bounds
        {
            get
            {
                if (this.positions.Count == 0)
                {
                    return new Bounds(this.transform.position, Vector3.zero);
                }

                var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                foreach (var p in this.positions)
                {
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }

                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }
}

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
    }
}

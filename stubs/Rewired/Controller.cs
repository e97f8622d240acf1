// Stand-in for Rewired.Controller (the Rewired input plug-in), written for this project; not Rewired's code.
// A device with elements (axes, buttons). The host or a test sets element values; like the engine's input, a frame sees
// the values as they were when the frame began, and a button is "down" only in the first frame that sees it pressed.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public abstract class Controller
    {
        /// <summary>The value from which a button, or an axis read as a button, counts as pressed.</summary>
        internal const float PressThreshold = 0.5f;

        private readonly ReadOnlyCollection<ControllerElementIdentifier> elementIdentifiers;

        /// <summary>Element values now, as the host or a test set them.</summary>
        private readonly Dictionary<int, float> values = new Dictionary<int, float>();

        private Dictionary<int, float> frameValues = new Dictionary<int, float>();

        private Dictionary<int, float> previousFrameValues = new Dictionary<int, float>();

        private int sampledFrame = -1;

        internal Controller(
            int id,
            IEnumerable<ControllerElementIdentifier> elementIdentifiers)
        {
            this.id = id;
            this.elementIdentifiers = new ReadOnlyCollection<ControllerElementIdentifier>(elementIdentifiers.ToList());
        }

        public int id { get; private set; }

        public IList<ControllerElementIdentifier> ElementIdentifiers
        {
            get { return this.elementIdentifiers; }
        }

        internal ControllerElementIdentifier GetElementIdentifierById(int elementIdentifierId)
        {
            return this.elementIdentifiers.FirstOrDefault(e => e.id == elementIdentifierId);
        }

        /// <summary>The element's value in the current frame (0 for an element never moved).</summary>
        internal float GetFrameValue(int elementIdentifierId)
        {
            this.SampleFrame();
            return this.frameValues.TryGetValue(elementIdentifierId, out var value) ? value : 0f;
        }

        internal float GetPreviousFrameValue(int elementIdentifierId)
        {
            this.SampleFrame();
            return this.previousFrameValues.TryGetValue(elementIdentifierId, out var value) ? value : 0f;
        }

        /// <summary>Sets an element's value now (the device moved); frames from the next one on see it.</summary>
        internal void SetElementValue(int elementIdentifierId, float value)
        {
            this.SampleFrame();
            this.values[elementIdentifierId] = value;
        }

        /// <summary>
        /// The first look (or change) in a frame takes the values now as that frame's, and keeps the frame before's.
        /// Every change passes here first, so a frame in which nothing looked nor changed had the same values as now.
        /// </summary>
        private void SampleFrame()
        {
            var frame = Time.frameCount;
            if (frame == this.sampledFrame)
            {
                return;
            }

            this.previousFrameValues = frame == this.sampledFrame + 1
                                           ? this.frameValues
                                           : new Dictionary<int, float>(this.values);
            this.frameValues = new Dictionary<int, float>(this.values);
            this.sampledFrame = frame;
        }
    }
}

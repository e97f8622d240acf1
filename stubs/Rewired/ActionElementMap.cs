// Stand-in for Rewired.ActionElementMap (the Rewired input plug-in), written for this project; not Rewired's code.
// One binding in a controller map: an element of the controller (a button, or an axis or half of one) drives an action.
using System;

namespace Rewired
{
    public sealed class ActionElementMap
    {
        internal ActionElementMap(
            ControllerMap controllerMap,
            int actionId,
            Pole axisContribution,
            int elementIdentifierId,
            ControllerElementType elementType,
            AxisRange axisRange,
            bool invert)
        {
            this.ControllerMap = controllerMap;
            this.actionId = actionId;
            this.AxisContribution = axisContribution;
            this.ElementIdentifierId = elementIdentifierId;
            this.ElementType = elementType;
            this.AxisRange = axisRange;
            this.Invert = invert;
        }

        public int actionId { get; private set; }

        /// <summary>The name of the bound element; for half an axis, the name of that half.</summary>
        public string elementIdentifierName
        {
            get
            {
                var controller = this.ControllerMap.Controller;
                var identifier = controller == null ? null : controller.GetElementIdentifierById(this.ElementIdentifierId);
                if (identifier == null)
                {
                    return string.Empty;
                }

                if (this.ElementType == ControllerElementType.Axis)
                {
                    switch (this.AxisRange)
                    {
                        case AxisRange.Positive:
                            return identifier.PositiveName;
                        case AxisRange.Negative:
                            return identifier.NegativeName;
                    }
                }

                return identifier.name;
            }
        }

        internal ControllerMap ControllerMap { get; private set; }

        internal Pole AxisContribution { get; private set; }

        internal int ElementIdentifierId { get; private set; }

        internal ControllerElementType ElementType { get; private set; }

        internal AxisRange AxisRange { get; private set; }

        internal bool Invert { get; private set; }

        /// <summary>Whether the element drives its action in the current frame (pressed, or the axis pushed far enough).</summary>
        internal bool IsActive()
        {
            var controller = this.ControllerMap.Controller;
            if (controller == null)
            {
                return false;
            }

            var value = controller.GetFrameValue(this.ElementIdentifierId);
            if (this.Invert)
            {
                value = -value;
            }

            if (this.ElementType == ControllerElementType.Button)
            {
                return value >= Controller.PressThreshold;
            }

            switch (this.AxisRange)
            {
                case AxisRange.Positive:
                    return value >= Controller.PressThreshold;
                case AxisRange.Negative:
                    return value <= -Controller.PressThreshold;
                default:
                    return Math.Abs(value) >= Controller.PressThreshold;
            }
        }
    }
}

/*
 * Reads optional x and y children as nullable floats: a missing child gives null, while a present
 * child must parse or it throws.
 */
namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Primitives
{
    public class XmlVector2
    {
        public readonly float? X;

        public readonly float? Y;

        public XmlVector2(XElementWrapper xEl)
        {
            var xX = xEl.Element("x");
            var xY = xEl.Element("y");
            this.X = xX.IsMissing() ? (float?)null : xX.ToFloat();
            this.Y = xY.IsMissing() ? (float?)null : xY.ToFloat();
        }
    }
}

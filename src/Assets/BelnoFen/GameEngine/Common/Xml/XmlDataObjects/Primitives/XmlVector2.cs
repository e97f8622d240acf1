namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Primitives
{
    /// <summary>
    /// A 2D point as written in XML: &lt;position&gt;&lt;x&gt;10&lt;/x&gt;&lt;y&gt;-5.5&lt;/y&gt;&lt;/position&gt;.
    /// A coordinate that is not written stays null (the validation reports it).
    /// </summary>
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

/*
 * Lets a field or property hold null without failing validation.
 */
using System;

namespace Assets.BelnoFen.GameEngine.Common.Xml.Validation
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class XmlAllowNullValue : Attribute
    {
    }
}

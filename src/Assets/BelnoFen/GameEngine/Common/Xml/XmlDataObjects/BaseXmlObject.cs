/*
 * Reads the common header from a data object's root. The <header> element and its <id> are
 * required and throw when missing, while title and description default to empty and enabled
 * defaults to true. XmlTypeId is excluded from validation because the provider assigns it after
 * parsing.
 */
using System.Reflection;
using Assets.BelnoFen.GameEngine.Common.Xml.Validation;

namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class BaseXmlObject
    {
        public readonly string Description;

        public readonly string ID;

        public readonly bool IsEnabled;

        public readonly string Title;

        public BaseXmlObject(XElementWrapper xEl)
        {
            var header = xEl.Element("header");

            this.ID = header.Element("id").Value;
            this.Title = header.Element("title").ToStringWithDefault(string.Empty);
            this.Description = header.Element("description").ToStringWithDefault(string.Empty);
            this.IsEnabled = header.Element("enabled").ToBoolWithDefault(true);
        }

        [XmlNotValidate]
        public XmlTypeId XmlTypeId { get; set; }
    }
}

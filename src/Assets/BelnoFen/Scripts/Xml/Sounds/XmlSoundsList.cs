/*
 * Binds a sound list to an enum chosen at run time. The list's ID names an enum in the sounds
 * namespace, and each child of data is named after one member of that enum and holds a sound file
 * path. Entries are stored under the member's integer value.
 */
using System;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.Exceptions;
using Assets.BelnoFen.GameEngine.Common.Xml.Validation;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;

namespace Assets.BelnoFen.Scripts.Xml.Sounds
{
    public sealed class XmlSoundsList : BaseXmlObject, IXmlSoundsList
    {
        public const string SoundEnumsNamespace = "Assets.BelnoFen.Scripts.Enums.Sounds";

        public readonly Dictionary<int, XmlSoundResource> Sounds = new Dictionary<int, XmlSoundResource>();

        public XmlSoundsList(XElementWrapper xEl)
            : base(xEl)
        {
            // For example, an ID of PlayerSounds is resolved as
            // Assets.BelnoFen.Scripts.Enums.Sounds.PlayerSounds, searched only in this assembly.
            this.EnumType = typeof(XmlSoundsList).Assembly.GetType(SoundEnumsNamespace + "." + this.ID);
            if (this.EnumType == null
                || !this.EnumType.IsEnum)
            {
                throw new XElementException(
                    $"Unknown sound enum type \"{this.ID}\" (expected an enum of {SoundEnumsNamespace})",
                    xEl.Element("header").Element("id"));
            }

            foreach (var xSound in xEl.Element("data").Elements())
            {
                object value;
                // Name matching is case-sensitive because ignoreCase is false.
                if (!Enum.TryParse(this.EnumType, xSound.Name, false, out value))
                {
                    throw new XElementException($"Unknown {this.EnumType.Name} value: \"{xSound.Name}\"", xSound);
                }

                // Dictionary.Add throws when a second element names the same member, so each sound
                // can appear only once per list.
                this.Sounds.Add(Convert.ToInt32(value), new XmlSoundResource(xSound));
            }
        }

        [XmlNotValidate]
        public Type EnumType { get; }

        public Dictionary<int, XmlSoundResource> GetGenericDictionary()
        {
            return this.Sounds;
        }
    }
}

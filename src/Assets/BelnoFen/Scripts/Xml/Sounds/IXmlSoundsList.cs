/*
 * Exposes XML sound resources as a dictionary keyed by integer.
 */
using System.Collections.Generic;

using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;

namespace Assets.BelnoFen.Scripts.Xml.Sounds
{
    public interface IXmlSoundsList
    {
        Dictionary<int, XmlSoundResource> GetGenericDictionary();
    }
}

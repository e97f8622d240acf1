/*
 * Indexes sound resources by enum type: each XmlSoundsList gives its EnumType as the key and its
 * dictionary from int to XmlSoundResource as the value.
 */
using System;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;

namespace Assets.BelnoFen.Scripts.Xml.Sounds
{
    public class XmlSounds
    {
        public XmlSounds(IEnumerable<XmlSoundsList> soundsLists)
        {
            this.Sounds = new Dictionary<Type, Dictionary<int, XmlSoundResource>>();
            foreach (var soundsList in soundsLists)
            {
                // Uses assignment, not Add, so a later list with the same EnumType replaces the
                // earlier one instead of throwing.
                this.Sounds[soundsList.EnumType] = soundsList.GetGenericDictionary();
            }
        }

        public Dictionary<Type, Dictionary<int, XmlSoundResource>> Sounds { get; }
    }
}

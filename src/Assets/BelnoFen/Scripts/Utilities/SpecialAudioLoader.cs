/*
 * Looks up a sound resource in a per-enum-type table by the enum value's numeric id.
 */
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;
using Assets.BelnoFen.Scripts.Xml;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public static class SpecialAudioLoader
	{
		public static XmlSoundResource Load<TSoundEnum>(TSoundEnum sound)
			where TSoundEnum : struct
		{
			// For an int-backed enum, GetHashCode returns the numeric value, which is the key
			// looked up in that type's table.
			int soundId = sound.GetHashCode(); // shortcut for faster performance while searching in the dictionary
			return XmlDataProvider.Instance.XmlSounds.Sounds[typeof(TSoundEnum)].Find(soundId);
		}
	}
}

/*
 * Settings file for the game that registers four setting enum types and supplies the default
 * values for audio, video and logging. Defaults are returned as strings keyed by their enum
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Config;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Config;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
	public class ConfigDinocide : Config
	{
		/// <summary>
		/// The enum types are registered before SetDefaultSettings runs, and an empty dictionary is
		/// handed over as the starting point.
		/// </summary>
		public ConfigDinocide(string fileName) : base(fileName)
		{
			SetupSettingsEnumTypes(
				typeof(MiscSetting),
				typeof(AudioSetting),
				typeof(GameSetting),
				typeof(VideoSetting));
			SetDefaultSettings(new Dictionary<object, object>());
		}

		public override Dictionary<object, string> GetDefaultSettings(IDictionary<object, object> newDefaultSettings)
		{
			newDefaultSettings.AddMissed(MiscSetting.MinLogSeverity, BelnoFen.GameEngine.Common.Logging.LogSeverity.Important);
			newDefaultSettings.AddMissed(AudioSetting.VolumeMaster, 1.0f);
			newDefaultSettings.AddMissed(AudioSetting.VolumeSound, 1.0f);
			newDefaultSettings.AddMissed(AudioSetting.VolumeMusic, 0.5f);
			newDefaultSettings.AddMissed(VideoSetting.ScreenMode, GameScreenMode.Windowed);
			newDefaultSettings.AddMissed(VideoSetting.RenderMode, GameRenderMode.Normal);

			// Values become strings through ToString, so enums are stored by name and floats in
			// the current culture's number format.
			return newDefaultSettings.ToDictionary(p => p.Key, p => p.Value.ToString());
		}
	}
}

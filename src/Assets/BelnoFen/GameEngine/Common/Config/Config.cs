/*
 * Keeps string settings keyed by enum members, reads and writes them as a versioned XML file
 * grouped by enum type, and parses them with typed getters. The expected order is
 * SetupSettingsEnumTypes and SetDefaultSettings, then LoadSettings, which falls back to the
 * defaults whenever the file is missing, outdated or unreadable, and fills any gaps from them
 * otherwise. Lookups check temporary overrides before persistent values, but only persistent
 * values reach the file through SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Logging;
using static Assets.BelnoFen.Scripts.Global;

namespace Assets.BelnoFen.GameEngine.Common.Config
{
    public abstract class Config
    {
        /// <summary>
        /// Written as the root's version attribute; LoadSettings discards any file whose attribute
        /// text is not exactly this number and falls back to defaults.
        /// </summary>
        private const int SettingsFileVersion = 10;

        public readonly string SettingsFileName;

        /// <summary>
        /// Keys are boxed enum members, so they compare by enum type and value; values stay strings
        /// until a typed getter parses them.
        /// </summary>
        protected readonly IDictionary<object, string> Settings = new Dictionary<object, string>();

        /// <summary>
        /// Overrides written with isTemporary; GetSetting checks them first, SaveSettings never
        /// writes them, and a later persistent write of the same key removes the override.
        /// </summary>
        protected readonly IDictionary<object, string> TempSettings = new Dictionary<object, string>();

        /// <summary>
        /// Built by SetDefaultSettings; copied whole into Settings on fallback and used to fill
        /// missing keys after a successful load.
        /// </summary>
        protected IDictionary<object, string> DefaultSettings = new Dictionary<object, string>();

        public Config(string fileName)
        {
            SettingsFileName = fileName;
        }

        public Type[] SettingsEnumTypes { get; private set; }

        public string FilePath
        {
            get
            {
                return PathHelper.GetAbsolutePathAtDynamicData(SettingsFileName);
            }
        }

        public string this[object setting]
        {
            get
            {
                return GetSetting(setting);
            }

            set
            {
                SetSetting(setting, value);
            }
        }

        public abstract Dictionary<object, string> GetDefaultSettings(IDictionary<object, object> newDefaultSettings);

        /// <summary>
        /// Example: "MaxFps" becomes "_Max_Fps", is lowercased to "_max_fps", and the leading
        /// underscore is trimmed to "max_fps"; each capital splits on its own, so "UIScale" gives
        /// "u_i_scale".
        /// </summary>
        public static string ConvertCamelcaseToUnderscores(string key)
        {
            var builder = new System.Text.StringBuilder();
            foreach (var c in key)
            {
                if (char.IsUpper(c))
                {
                    builder.Append('_').Append(c);
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString().ToLowerInvariant().TrimStart('_');
        }

        /// <summary>
        /// Underscores are dropped and the character after each one, as well as the first, is
        /// uppercased: "max_fps" gives "MaxFps".
        /// </summary>
        public static string ConvertUnderscoresToCamelcase(string key)
        {
            var builder = new System.Text.StringBuilder();
            var upper = true;
            foreach (var c in key)
            {
                if (c == '_')
                {
                    upper = true;
                }
                else if (upper)
                {
                    upper = false;
                    builder.Append(char.ToUpperInvariant(c));
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Booleans are stored as "0" or "1" by SetSetting; a missing setting reads as false, any
        /// byte other than 1 as false, and non-numeric text throws from byte.Parse.
        /// </summary>
        public bool GetBool(object settingName)
        {
            var setting = GetSetting(settingName);
            if (setting == null)
            {
                return false;
            }

            return byte.Parse(setting) == 1;
        }

        /// <summary>
        /// Parsed as a byte, so text above 255 throws even though the result is returned as ushort.
        /// </summary>
        public ushort GetByte(object settingName)
        {
            return byte.Parse(GetSetting(settingName));
        }

        public double GetDouble(object settingName)
        {
            // Invariant culture makes the period the decimal separator whatever the machine's
            // locale.
            return double.Parse(GetSetting(settingName), CultureInfo.InvariantCulture);
        }

        public T GetEnum<T>(object settingName)
        {
            return (T)Enum.Parse(typeof(T), GetSetting(settingName), true);
        }

        /// <summary>
        /// A missing key yields null; the numeric and enum getters hand that to Parse, which
        /// throws, and only GetBool maps null to a value.
        /// </summary>
        public string GetSetting(object settingName)
        {
            string val;
            if (this.TempSettings.TryGetValue(settingName, out val))
            {
                return val;
            }

            if (this.Settings.TryGetValue(settingName, out val))
            {
                return val;
            }

            return null;
        }

        public float GetSingle(object settingName)
        {
            return float.Parse(GetSetting(settingName), CultureInfo.InvariantCulture);
        }

        public ushort GetUInt16(object settingName)
        {
            return ushort.Parse(GetSetting(settingName));
        }

        public uint GetUInt32(object settingName)
        {
            return uint.Parse(GetSetting(settingName));
        }

        /// <summary>
        /// Returns true only when the file existed, had the current version and was read without an
        /// exception; in every other case Settings ends up holding exactly the defaults and false
        /// is returned.
        /// </summary>
        public bool LoadSettings()
        {
            if (this.SettingsEnumTypes == null || this.SettingsEnumTypes.Length == 0)
            {
                throw new System.Exception("SettingsEnumTypes not set!");
            }

            // Cleared first so keys from an earlier load do not survive; TempSettings is left as
            // it is.
            this.Settings.Clear();
            if (!File.Exists(this.FilePath))
            {
                Logger.Write(
                    "Settings file not found, creating new one",
                    LogSeverity.Normal);
                this.ResetSettingsToDefaultValues();
                return false;
            }

            try
            {
                var xml = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external DTDs or entities that the
                // file refers to.
                xml.XmlResolver = null;
                xml.Load(this.FilePath);
                var root = xml.DocumentElement;

                if (!root.HasAttribute("version")
                    || !SettingsFileVersion.ToString(CultureInfo.InvariantCulture)
                                .Equals(root.GetAttribute("version"), StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Write(
                        "Settings file is obsolete, creating new one",
                        LogSeverity.Normal);
                    this.ResetSettingsToDefaultValues();
                    return false;
                }

                foreach (XmlNode xGroup in root.ChildNodes)
                {
                    if (xGroup.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    // A group element matches each enum type whose lowercased name, with
                    // "settings" removed, equals the element name exactly, e.g. a type named
                    // GraphicsSettings matches a graphics element. For an unknown group every line
                    // below is also logged as an unknown setting.
                    var groupEnumTypes = this.SettingsEnumTypes.Where(
                        t => t.Name.ToLowerInvariant().Replace("settings", string.Empty)
                                .Equals(xGroup.Name))
                            .ToList();

                    if (groupEnumTypes.Any() == false)
                    {
                        Logger.Write(
                            "Settings parsing error: unknown setting section: " + xGroup.Name,
                            LogSeverity.Normal);
                    }

                    foreach (XmlNode xLine in xGroup.ChildNodes)
                    {
                        if (xLine.NodeType != XmlNodeType.Element)
                        {
                            continue;
                        }

                        // Underscores are stripped, so "max_fps" written by SaveSettings becomes
                        // "maxfps", which Enum.Parse below resolves ignoring case to a member like
                        // MaxFps. The loop does not break, so a name defined in several matching
                        // types is set for each of them.
                        var xKey = xLine.Name.Replace("_", string.Empty);
                        var settingFound = false;
                        foreach (var enumType in groupEnumTypes)
                        {
                            if (!enumType.IsDefined(xKey, true))
                            {
                                continue;
                            }

                            var setting = Enum.Parse(enumType, xKey, true);
                            // InnerXml takes the element's raw content, the same property
                            // SaveSettings uses to write values.
                            this.SetSetting(setting, xLine.InnerXml);
                            settingFound = true;
                        }

                        if (!settingFound)
                        {
                            Logger.Write(
                                "Settings parsing error: unknown setting: " + xGroup.Name + "_"
                                + xLine.Name,
                                LogSeverity.Normal);
                        }
                    }
                }

                Logger.Write(
                    "The settings file loaded successfully",
                    LogSeverity.Normal);
            }
            catch (Exception e)
            {
                // Any failure, such as malformed XML or an empty document with no root element,
                // discards everything read so far and falls back to defaults.
                Logger.Write(
                    "Exception while loading the settings file, creating new one. "
                    + "Exception message: " + e.Message,
                    LogSeverity.Normal);
                this.ResetSettingsToDefaultValues();
                return false;
            }

            // Reached only on success: defaults are added for settings absent from the file, while
            // values read from it are kept.
            this.SetMissedSettings();

            return true;
        }

        /// <summary>
        /// Replaces rather than merges: all current persistent values are dropped before the
        /// defaults are copied in.
        /// </summary>
        public void ResetSettingsToDefaultValues()
        {
            this.Settings.Clear();
            foreach (var setting in this.DefaultSettings)
            {
                this.Settings.Add(setting.Key, setting.Value);
            }
        }

        public void SaveSettings()
        {
            var xml = new XmlDocument();
            xml.AppendChild(xml.CreateXmlDeclaration("1.0", "utf-8", "yes"));
            var root = xml.CreateElement("settings");
            var attrVersion = xml.CreateAttribute("version");
            attrVersion.Value = SettingsFileVersion.ToString(CultureInfo.InvariantCulture);
            root.Attributes.Append(attrVersion);
            // Groups use the same lowercased type name without "settings" that LoadSettings
            // matches against, and both groups and keys are sorted so the output order does not
            // depend on dictionary order.
            var settingGroups = this.Settings.GroupBy(
                s => s.Key.GetType().Name.ToLowerInvariant().Replace("settings", string.Empty));
            foreach (var group in settingGroups.OrderBy(p => p.Key))
            {
                var xGroup = group.Key;
                var xGroupNode = xml.CreateElement(xGroup);

                foreach (var setting in group.OrderBy(p => p.Key.ToString()))
                {
                    var xKey = ConvertCamelcaseToUnderscores(setting.Key.ToString());
                    // Every key is cast to Enum here, so a non-enum key throws; when
                    // GetDescription returns text it is written as an XML comment just before the
                    // element.
                    var xInfo = ((Enum)setting.Key).GetDescription();
                    if (xInfo != null)
                    {
                        xGroupNode.AppendChild(xml.CreateComment(xInfo));
                    }

                    var xLine = xml.CreateElement(xKey);
                    xLine.InnerXml = setting.Value;
                    xGroupNode.AppendChild(xLine);
                }

                root.AppendChild(xGroupNode);
            }

            xml.AppendChild(root);

            // The document is written to a side file and moved over the real path only after Save
            // returns, so an exception while writing leaves the existing file as it was.
            var tempFilePath = this.FilePath + ".temp";
            xml.Save(tempFilePath);
            FileHelper.MoveFile(tempFilePath, this.FilePath, true);
            Logger.Write(
                "The configuration file saved successfully.",
                LogSeverity.Success);
        }

        public void SetDefaultSettings(IDictionary<object, object> newDefaultSettings)
        {
            // The caller's dictionary is changed in place, bools becoming byte 0 or 1 so they
            // stringify the way SetSetting stores them; ToList takes a snapshot so the loop does
            // not enumerate the dictionary it writes to.
            var boolSettings = newDefaultSettings.ToList().Where(a => a.Value is bool);
            foreach (var setting in boolSettings)
            {
                newDefaultSettings[setting.Key] = !(bool)setting.Value ? (byte)0 : (byte)1;
            }

            this.DefaultSettings = this.GetDefaultSettings(newDefaultSettings);
        }

        public void SetSetting(object settingName, object settingValue, bool isTemporary = false)
        {
            // Null is stored as an empty string and bool as "0" or "1"; any other value is stored
            // through ToString.
            if (settingValue == null)
            {
                settingValue = string.Empty;
            }

            if (settingValue is bool)
            {
                settingValue = !(bool)settingValue ? (byte)0 : (byte)1;
            }

            IDictionary<object, string> storage;
            if (isTemporary)
            {
                storage = this.TempSettings;
            }
            else
            {
                storage = this.Settings;
            }

            if (storage.ContainsKey(settingName))
            {
                storage[settingName] = settingValue.ToString();
            }
            else
            {
                storage.Add(settingName, settingValue.ToString());
            }

            // A persistent write removes any temporary override of the same key so that GetSetting
            // returns the new value.
            if (!isTemporary && this.TempSettings.ContainsKey(settingName))
            {
                this.TempSettings.Remove(settingName);
            }
        }

        /// <summary>
        /// Keys without a default are ignored, and a temporary override of the key stays in place.
        /// </summary>
        public void SetSettingToDefault(object settingName)
        {
            if (!this.DefaultSettings.ContainsKey(settingName))
            {
                return;
            }

            if (this.Settings.ContainsKey(settingName))
            {
                this.Settings.Remove(settingName);
            }

            this.Settings.Add(settingName, this.DefaultSettings[settingName]);
        }

        public void SetupSettingsEnumTypes(params Type[] settingsEnumTypes)
        {
            // Every type is checked before any is stored, so one non-enum type throws and leaves
            // the previous array unchanged.
            foreach (Type type in settingsEnumTypes)
            {
                if (!type.IsEnum)
                {
                    throw new Exception(type + " must be enum");
                }
            }

            this.SettingsEnumTypes = settingsEnumTypes;
        }

        private void SetMissedSettings()
        {
            foreach (var setting in this.DefaultSettings)
            {
                if (!this.Settings.ContainsKey(setting.Key))
                {
                    this.Settings.Add(setting.Key, setting.Value);
                }
            }
        }
    }
}

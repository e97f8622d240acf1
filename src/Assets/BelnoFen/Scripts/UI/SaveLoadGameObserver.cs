/*
 * Writes the shared SaveGameDataContainer state to an XML file and reads it back. SaveGameData
 * builds a root with current_node_id, completed_levels as a ";"-joined list, weapons and mounts as
 * Name/Count pairs, and gems. LoadSavedGameData looks up the same element names, so both methods
 * must change together when a field is added or renamed. Writing goes to a temporary file first,
 * which then replaces the real save.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts.DataObjects;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class SaveLoadGameObserver
    {
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public static void LoadSavedGameData(string path)
        {
            // XDocument.Load throws on a missing or malformed file. A missing element makes
            // Element return null, so the next access throws; the null warnings are suppressed for
            // that reason. SaveGameUtility.Load catches all of these and treats them as a corrupt
            // save.
            var xDoc = XDocument.Load(path);
            var root = xDoc.Root;

            SaveGameDataContainer.CurrentNodeId = root.Element("current_node_id").ToInt32();

            // The list is cleared in place and then refilled. For example, "3;7;12" gives [3, 7,
            // 12], and empty text gives an empty list because of RemoveEmptyEntries. A non-numeric
            // entry makes int.Parse throw.
            SaveGameDataContainer.CompletedLevels.Clear();
            SaveGameDataContainer.CompletedLevels.AddRange(
                root
                    .Element("completed_levels")
                    .Value
                    .Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => int.Parse(v))
                    .ToList());

            // Unlike CompletedLevels, Weapons and Mounts are replaced by new dictionaries. The
            // name of each child element is not checked; only its Name and Count children are
            // read. A repeated Name makes ToDictionary throw.
            SaveGameDataContainer.Weapons = root.Element("weapons").Elements()
                                                .ToDictionary(el => el.Element("Name").Value,
                                                              el => el.Element("Count").ToInt32());

            SaveGameDataContainer.Mounts = root.Element("mounts").Elements()
                                               .ToDictionary(el => el.Element("Name").Value,
                                                             el => el.Element("Count").ToInt32());

            // Fields are assigned in this order, so an exception partway through leaves the
            // earlier fields already overwritten.
            SaveGameDataContainer.Gems = root.Element("gems").ToInt32();
        }

        public static void SaveGameData(string path)
        {
            // These element names must match the lookups in LoadSavedGameData. The "weapon" and
            // "mount" wrapper names are written here but ignored on load.
            var root = new XElement("root",
                                    new XElement("current_node_id", SaveGameDataContainer.CurrentNodeId),
                                    new XElement("completed_levels", SaveGameDataContainer.CompletedLevels.GetJoinedString(";")),
                                    new XElement("weapons",
                                                 SaveGameDataContainer.Weapons
                                                                      .Select(w =>
                                                                              new XElement("weapon",
                                                                                           new XElement("Name", w.Key),
                                                                                           new XElement("Count", w.Value)))),
                                    new XElement("mounts",
                                                 SaveGameDataContainer.Mounts
                                                                      .Select(m =>
                                                                              new XElement("mount",
                                                                                           new XElement("Name", m.Key),
                                                                                           new XElement("Count", m.Value)))),
                                    new XElement("gems", SaveGameDataContainer.Gems));
            var xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root);
            var folder = Path.GetDirectoryName(path);
            // Creates the save folder on the first save.
            FileHelper.CreateDirectoryIfNotExists(folder);

            // Saving to the .temp file first means an exception inside xDoc.Save happens before
            // the old file is deleted, so the previous save is still in place.
            var tempName = path + ".temp";
            xDoc.Save(tempName);
            FileHelper.DeleteFileIfExists(path);
            FileHelper.MoveFile(tempName, path, true);
        }
    }
}

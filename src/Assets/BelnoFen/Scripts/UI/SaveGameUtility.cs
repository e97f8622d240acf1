/*
 * Keeps one save slot's file on disk in step with the shared state in SaveGameDataContainer. Each
 * slot maps to its own file under the "Saves" dynamic-data folder. Load and Save act on
 * GameSessionModel.GameSlotId, while DeleteSave and IsSaveExists take the slot as an argument.
 * SaveLoadGameObserver handles the XML; this class picks the path and decides what happens when
 * the file is absent or unreadable.
 */
using System;
using System.IO;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.Xml;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class SaveGameUtility
    {
        public static void DeleteSave(byte slotId)
        {
            // When the slot has no file, the method returns early and the in-memory container is
            // left unchanged too.
            if (!IsSaveExists(slotId))
            {
                return;
            }

            FileHelper.DeleteFileIfExists(GetSaveFilePath(slotId));
            SaveGameDataContainer.CompletedLevels.Clear();
            // After the file is deleted, progress in memory is cleared and the current node goes
            // back to the first world map node, which requires the world map to have at least one
            // node.
            SaveGameDataContainer.CurrentNodeId = XmlDataProvider.Instance.XmlOther.WorldMap.Nodes.FirstOrDefault().Id;
            SaveGameDataContainer.Gems = 0;
            SaveGameDataContainer.Mounts.Clear();
            SaveGameDataContainer.Weapons.Clear();
        }

        public static bool IsSaveExists(int slotId)
        {
            return File.Exists(GetSaveFilePath(slotId));
        }

        public static void Load()
        {
            if (!IsSaveExists(GameSessionModel.GameSlotId))
            {
                // With no file for the current slot, the container is reset to a fresh game
                // instead of being read.
                SaveGameDataContainer.Reset();
                return;
            }

            try
            {
                SaveLoadGameObserver.LoadSavedGameData(GetSaveFilePath(GameSessionModel.GameSlotId));
            }
            catch (Exception)
            {
                // Any exception from loading lands here, such as malformed XML, a missing element
                // or a bad number. Fields that were assigned before the failure keep their new
                // values. The positive button goes to the MainMenu scene and the negative button
                // does nothing.
                var dialog = AtomicMessagebox.ShowMessage(
                    Localizer.Get(UILocalizationKeys.StartGameMenu_DialogSaveCorrupted_Text),
                    positiveButtonAction: () => { SceneManager.LoadScene("MainMenu"); },
                    negativeButtonAction: () => { },
                    positiveButtonCustomText: Localizer.Get(UILocalizationKeys.Button_Yes),
                    negativeButtonCustomText: null,
                    isFocusOnPositiveButton: true);
                dialog.DisableScrolling();
            }
        }

        public static void Save()
        {
            SaveLoadGameObserver.SaveGameData(GetSaveFilePath(GameSessionModel.GameSlotId));
        }

        private static string GetSaveFilePath(int slotId)
        {
            // For example, slot 3 gives "GameSave3.sav".
            var saveFileName = string.Format("GameSave{0}.sav", slotId);
            return Path.Combine(PathHelper.GetAbsolutePathAtDynamicData("Saves"), saveFileName);
        }
    }
}

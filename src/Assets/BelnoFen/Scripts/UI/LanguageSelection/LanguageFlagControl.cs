using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.LanguageSelection
{
    public class LanguageFlagControl : MonoBehaviour, IAtomicFocusableControl
    {
        public Image FocusBorder;

        public Image ImageFlag;

        private bool isFocused;

        private GameEngine.Common.Xml.XmlDataObjects.Localization.XmlLanguageDefinition xmlLanguageDefinition;

        public bool IsFocused
        {
            get
            {
                return this.isFocused;
            }

            set
            {
                if (this.isFocused == value)
                {
                    return;
                }

                this.isFocused = value;
                this.FocusBorder.enabled = this.isFocused;

                this.ReloadCurrentLanguage(isApplyTemporary: true);
            }
        }

        public string LanguageId
        {
            get
            {
                return this.xmlLanguageDefinition.LanguageID;
            }
        }

        public GameEngine.Common.Xml.XmlDataObjects.Localization.XmlLanguageDefinition XmlLanguageDefinition
        {
            get
            {
                return this.xmlLanguageDefinition;
            }

            set
            {
                this.xmlLanguageDefinition = value;
                this.ImageFlag.sprite = Resources.Load<Sprite>("LanguageFlags/" + this.LanguageId);
            }
        }

        public void OnClick()
        {
            this.ReloadCurrentLanguage(isApplyTemporary: false);
            SceneManager.LoadScene("MainMenu");
        }

        private void Awake()
        {
            this.isFocused = false;
            this.FocusBorder.enabled = false;
        }

        private void ReloadCurrentLanguage(bool isApplyTemporary)
        {
            if (Global.Localization.CurrentLanguageXmlDefinition == this.xmlLanguageDefinition)
            {
                return;
            }

            var config = Global.Config;
            config.SetSetting(Enums.Config.MiscSetting.Language, this.LanguageId, isApplyTemporary);
            if (!isApplyTemporary)
            {
                config.SaveSettings();
            }

            bool isLoaded;
            VirtualFileSystemHelper.LoadOnlyCoreMod(out isLoaded);
        }
    }
}

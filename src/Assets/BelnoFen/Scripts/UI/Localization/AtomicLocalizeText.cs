using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Localization
{
    [RequireComponent(typeof(Text))]
    public class AtomicLocalizeText : BaseAtomicEnumValueControl<UILocalizationKeys>
    {
        private Text text;

        /// <summary>
        /// Only valid after Start, which assigns text. Start sets the text once, so a later change
        /// of Key or localizer state needs another call.
        /// </summary>
        public void Refresh()
        {
            this.text.text = Localizer.Get(this.Key);
        }

        /// <summary>
        /// Use "Start" so it can grab all the custom parameters first from the backend systems
        /// when they are "Awake"-ing
        /// </summary>
        private void Start()
        {
            this.text = this.GetComponent<Text>();
            this.Refresh();
        }
    }
}

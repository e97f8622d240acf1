/*
 * Builds a grid of language flags, three per row, with explicit gamepad navigation between them.
 * Start hides and destroys old flags, creates one flag per known language with English first,
 * selects the current language's flag, then sets each button's wrapping left, right, up and down
 * neighbours. GetButton turns a column hint and a row into an array index clamped to the existing
 * buttons.
 */
using System;
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.LanguageSelection
{
    using System.Linq;
    using Controls;
    using UnityEngine.UI;

    public class LanguageSelectionMenu : SceneSingleton<LanguageSelectionMenu>
    {
        public LanguageFlagControl FlagControlPrefab;

        public Transform GridFlags;

        public static LanguageSelectionMenu ShowMenu()
        {
            return Instantiate(ControlsPrefabs.Instance.LanguageSelectionMenuPrefab); // calls it's Start() method on initialization
        }

        // Use this for initialization
        // in normal behavior will Start after Awake()
        private void Start()
        {
            for (int childIndex = this.GridFlags.childCount - 1; childIndex >= 0; childIndex--)
            {
                //because  GridFlags.DestroyAllChildren(); destroy object synchronously and it causes 2 LanguageFlagControl's appears on scene
                // hidden at once, as Destroy only takes effect at the end of the frame
                this.GridFlags.GetChild(childIndex).gameObject.SetActive(false);
                Destroy(this.GridFlags.GetChild(childIndex).gameObject);
            }

            var current = Global.Localization.CurrentLanguageXmlDefinition;

            var languages = Global.XmlLanguagesProvider.Languages.Values.ToList();
            // True sorts first, so en_us leads and the rest follow by LanguageID descending:
            // "de_de", "en_us", "fr_fr" become "en_us", "fr_fr", "de_de".
            languages = languages.OrderByDescending(l => l.LanguageID == "en_us").ThenByDescending(l => l.LanguageID).ToList();

            foreach (GameEngine.Common.Xml.XmlDataObjects.Localization.XmlLanguageDefinition definition in languages)
            {
                LanguageFlagControl flag = Instantiate(this.FlagControlPrefab);
                flag.XmlLanguageDefinition = definition;
                // With worldPositionStays false the flag takes grid-local position and scale.
                flag.transform.SetParent(this.GridFlags, worldPositionStays: false);
                flag.transform.localPosition = Vector3.zero;
                flag.transform.localScale = Vector3.one;

                if (definition == current)
                {
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(flag.gameObject);
                }
            }


            //finding relative buttons by index 
            Button[] buttons = this.GridFlags.GetComponentsInChildren<Button>();

            // GetComponentsInChildren skips inactive objects by default, so the deactivated old
            // flags still awaiting destruction are not counted.
            int length = buttons.Length;
            Navigation[] navigation = new Navigation[length];

            // init navigation for sub buttons
            for (int i = 0; i < length; i++)
            {
                // Explicit mode means only the neighbours set below are followed.
                navigation[i] = new Navigation()
                                    {
                                        mode = Navigation.Mode.Explicit
                                    };
            }

            const int kFlagsInRow = 3;

            // Rows are rounded up: 7 flags give 7 / 3 = 2 full rows plus a partial one, so 3.
            int rowsCount = length / kFlagsInRow;

            if (length % kFlagsInRow != 0)
            {
                rowsCount++;
            }

            for (int i = 0; i < length; i++)
            {
                // Navigation is a struct, so n is a copy that is written back to the button at the
                // end of the loop.
                Navigation n = navigation[i];

                // element № in row
                int rowIndex = i % kFlagsInRow;

                // row №
                int rowNumber = i / kFlagsInRow;

                switch (rowIndex)
                {
                    // Left and right wrap inside the row: column 0 goes left to column 2 and
                    // column 2 right to column 0; past the last button, right wraps to column 0 of
                    // the same row.
                    case 0:
                        n.selectOnLeft = this.GetButton(buttons, i + 2, rowNumber);
                        n.selectOnRight = this.GetButton(buttons, i + 1 >= length ? 0 : i + 1, rowNumber);
                        break;
                    case 1:
                        n.selectOnLeft = this.GetButton(buttons, i - 1, rowNumber);
                        n.selectOnRight = this.GetButton(buttons, i + 1 >= length ? 0 : i + 1, rowNumber);
                        break;
                    case 2:
                        n.selectOnLeft = this.GetButton(buttons, i - 1, rowNumber);
                        n.selectOnRight = this.GetButton(buttons, i - 2, rowNumber);
                        break;
                }
                // Up and down keep the column, since i - 3 and i + 3 reduce to the same column in
                // GetButton, and wrap between first and last row. With 7 flags, button 0 goes up
                // to index 6, and button 1 to row 2 column 1, index 7, clamped to 6.
                var rUp = (rowNumber - 1 >= 0) ? rowNumber - 1 : rowsCount - 1;

                n.selectOnUp = this.GetButton(buttons, i - 3, rUp);

                var rDown = rowNumber + 1 < rowsCount ? rowNumber + 1 : 0;

                n.selectOnDown = this.GetButton(buttons, i + 3, rDown);

                buttons[i].navigation = n;
            }
        }


        /// <summary>
        /// Negative columns are raised by 3 until non-negative, reduced modulo 3 and combined as
        /// row * 3 + column; an index past the end falls back to the last button, so a short last
        /// row is reachable from every column.
        /// </summary>
        private Button GetButton(Button[] buttons, int indexInRow, int rowIndex)
        {
            // shift element № into field
            while (indexInRow < 0)
            {
                indexInRow += 3;
            }

            // ged  subElement №
            indexInRow = Math.Abs(indexInRow) % 3;

            // get button index in array form indexes
            var found = rowIndex * 3 + indexInRow;

            if (found >= buttons.Length)
            {
                found = buttons.Length - 1;
            }
            else
                if (found < 0)
                {
                    found = 0;
                }

            return buttons[found];
        }
    }
}

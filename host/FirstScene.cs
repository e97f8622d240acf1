// What the game's first scene holds, built as the Unity player would load it: the text styles manager with
// one font slot per font of a language and one style per text style id, the fonts its languages name
// (fonts are engine assets: blank placeholders registered with Resources), the Rewired input manager's data (player
// "Player0", an action per game key, the default gamepad map: 0 left stick X, 1 left stick Y, buttons 4-7 C, B, A, Start),
// and the object holding Main.
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Rewired;
using UnityEngine;

namespace Dinocide.Host
{
    public static class FirstScene
    {
        private static readonly string[] FontNames = { "Dinocide-Regular", "Dinocide-Mono" };

        public static void Build()
        {
            foreach (var fontName in FontNames)
            {
                Resources.Register("Fonts/" + fontName, new Font { name = fontName });
            }

            var stylesObject = new GameObject("AtomicTextStyles");
            stylesObject.SetActive(false);
            var styles = stylesObject.AddComponent<AtomicTextStylesManager>();
            styles.FontStyles = EnumExtensions.GetValues<AtomicFontStyleId>()
                                    .Select(id => new AtomicFontStyleSet { FontStyleId = id })
                                    .ToArray();
            styles.Styles = EnumExtensions.GetValues<AtomicTextStyleId>()
                                .Select(id => new AtomicTextStyleSet { StyleId = id, FontSize = 16 })
                                .ToArray();
            stylesObject.SetActive(true);

            ReInput.players.AddPlayer(0, "Player0");
            foreach (var gameKey in EnumExtensions.GetValues<GameKey>())
            {
                ReInput.mapping.AddAction((int)gameKey + 1, gameKey.ToString());
            }

            var map = ReInput.mapping.DefaultJoystickMap;
            map.CreateElementMap((int)GameKey.Left + 1, Pole.Positive, 0, ControllerElementType.Axis, AxisRange.Negative, false);
            map.CreateElementMap((int)GameKey.Right + 1, Pole.Positive, 0, ControllerElementType.Axis, AxisRange.Positive, false);
            map.CreateElementMap((int)GameKey.Up + 1, Pole.Positive, 1, ControllerElementType.Axis, AxisRange.Positive, false);
            map.CreateElementMap((int)GameKey.Down + 1, Pole.Positive, 1, ControllerElementType.Axis, AxisRange.Negative, false);
            map.CreateElementMap((int)GameKey.Jump_C + 1, Pole.Positive, 4, ControllerElementType.Button, AxisRange.Full, false);
            map.CreateElementMap((int)GameKey.Attack_B + 1, Pole.Positive, 5, ControllerElementType.Button, AxisRange.Full, false);
            map.CreateElementMap((int)GameKey.Ability_A + 1, Pole.Positive, 6, ControllerElementType.Button, AxisRange.Full, false);
            map.CreateElementMap((int)GameKey.Start + 1, Pole.Positive, 7, ControllerElementType.Button, AxisRange.Full, false);
            ReInput.Initialize();

            new GameObject("Main").AddComponent<Main>();
        }
    }
}

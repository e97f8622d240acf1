/*
 * Lets the player rebind the first joystick of the Rewired player "Player0" and saves the finished
 * map as XML. Awake picks the joystick; Start labels each GamepadMapItem with the element
 * currently mapped to its action, resolves action ids and caches the joystick's elements.
 * OnStartRebinding captures game input, clears the first controller map and calls Rebind. While
 * isRebinding is set, Update polls axes and buttons each frame; a detected input creates an
 * element map for the id from GetActionId, and ProgressBinding moves to the next step. The first
 * four steps bind Up, Down, Left and Right, then one step per remaining map item, and Rebind
 * writes the file once buttonIndex passes MapItems.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Input;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.GamepadRemapMenu
{
    public class GamepadRebinder : MonoBehaviour
    {
        /// <summary>
        /// Indexed by buttonIndex alongside MapItems to name the awaited action in the notice text.
        /// </summary>
        private static readonly GameKey[] actions = new[] { GameKey.Up, GameKey.Start, GameKey.Ability_A, GameKey.Attack_B, GameKey.Jump_C };

        /// <summary>
        /// Order is important!
        /// </summary>
        private static readonly GameKey[] axisActions = new[] { GameKey.Up, GameKey.Down, GameKey.Left, GameKey.Right };

        /// <summary>
        /// Step counter for the whole session: 0 to 3 select the direction from axisActions and the
        /// matching action id, and it keeps counting past 4 through the button steps; only
        /// OnStartRebinding resets it.
        /// </summary>
        private int axisIndex;

        /// <summary>
        /// Index into MapItems and actions; it stays 0 through the four axis steps, so the first
        /// item's label is overwritten as each direction is bound, and Rebind resets it after
        /// saving.
        /// </summary>
        private int buttonIndex;

        public Button FocusedButton;

        /// <summary>
        /// Joystick element identifiers cached at the end of Start; both Update pollers iterate
        /// this list.
        /// </summary>
        private IList<ControllerElementIdentifier> buttons;

        private ControllerMap controllerMap;

        private GamepadMapItem currentItem;

        /// <summary>
        /// First controller map of the player; rebinding empties it, adds element maps to it, and
        /// Rebind serializes it to MapFilePath.
        /// </summary>
        private ControllerMap currentMap;

        private int downActionId;

        private InputActionEventData inputActionEventData;

        private InputActionSourceData inputActionSourceData;

        private bool isPlayerHasMap;

        private bool isRebinding;

        /// <summary>
        /// Set when a step starts or an axis has just been bound; UpdateBinderAxis clears it only
        /// after a frame in which every axis is within 0.2, so a stick still held can't bind the
        /// next direction too.
        /// </summary>
        private bool isWaitAxisReset;

        private Joystick joystick;

        private int leftActionId;

        public static string MapFilePath
        {
            get
            {
                return Path.Combine(Global.DataPathDynamicAbsolute, "GamepadSettings.xml");
            }
        }

        public GamepadMapItem[] MapItems;

        public Text NoticeText;

        private Player rewiredPlayer;

        private int rightActionId;

        private int upActionId;

        /// <summary>
        /// True for the first four steps, one per entry of axisActions; while true GetActionId
        /// returns a direction id instead of the current item's id.
        /// </summary>
        private bool IsAxisBinding
        {
            get
            {
                return this.axisIndex < 4;
            }
        }

        /// <summary>
        /// Returns without a joystick; otherwise restarts from the first direction and empties the
        /// map so only bindings made in this session are saved.
        /// </summary>
        public void OnStartRebinding()
        {
            if (this.joystick == null)
            {
                return;
            }

            this.axisIndex = 0;

            GameInput.Instance.CaptureInput(this);

            this.currentMap.ClearElementMaps();
            this.Rebind();
        }

        /// <summary>
        /// Either starts the step for MapItems[buttonIndex] or, once every item is past, saves the
        /// map and ends the session.
        /// </summary>
        public void Rebind()
        {
            isRebinding = true;
            if (buttonIndex < MapItems.Length)
            {
                FocusManager.Focus(MapItems[buttonIndex].gameObject);
                currentItem = MapItems[buttonIndex];
                currentItem.SetButtonText(this.waitingForRebindText);
                NoticeText.text = Localizer.Format(
                    UILocalizationKeys.OptionsMenu_GamepadRebind_RebindStartedText,
                    actions[buttonIndex].ToString());
                // A stick held from the previous step must return to centre before
                // UpdateBinderAxis accepts a new axis.
                isWaitAxisReset = true;
                return;
            }
            NoticeText.text = Localizer.Get(UILocalizationKeys.OptionsMenu_GamepadRebind_RebindDoneText);
            isRebinding = false;

            // The map's XML is written as UTF-16 bytes (Encoding.Unicode).
            string xmlMapString = this.currentMap.ToXmlString();

            string folder = Path.GetDirectoryName(MapFilePath);
            FileHelper.CreateDirectoryIfNotExists(folder);

            // The full XML goes to a temporary file first, so a failed write leaves the existing
            // settings file in place; only then is the old file deleted and the temp moved over
            // it.
            string tempFile = MapFilePath + ".temp";
            File.WriteAllBytes(tempFile, System.Text.Encoding.Unicode.GetBytes(xmlMapString));
            FileHelper.DeleteFileIfExists(MapFilePath);
            FileHelper.MoveFile(tempFile, MapFilePath, overwrite: true);

            FocusManager.Focus(this.FocusedButton);
            this.buttonIndex = 0;
            // Captured input is released by ReleaseGameInputAfterBind only after the
            // releaseInputTime delay passed to ExecuteTimed.
            ClientThreading.Static.ExecuteTimed(this.ReleaseGameInputAfterBind, this.releaseInputTime);
        }

        private void ReleaseGameInputAfterBind()
        {
            GameInput.Instance.ClearInputCaptured();
        }

        /// <summary>
        /// Strips the direction suffix from an axis element name: trailing '+', '-' and spaces are
        /// trimmed, then everything from the last space on is dropped. Example: "Left Stick X +"
        /// becomes "Left Stick X", then "Left Stick"; a name with no space left after trimming is
        /// kept whole.
        /// </summary>
        private static string GetBeautifulAxisButtonName(string buttonName)
        {
            buttonName = buttonName.TrimEnd('+', '-', ' ');

            if (buttonName.Contains(' '))
            {
                buttonName = buttonName.Substring(0, buttonName.LastIndexOf(' '));
            }
            return buttonName;
        }

        /// <summary>
        /// Awake runs before Start, so rewiredPlayer and joystick are set before Start reads them.
        /// </summary>
        private void Awake()
        {
            this.Initialize();
        }

        /// <summary>
        /// During axis steps the id follows axisIndex in the order Up, Down, Left, Right, matching
        /// axisActions; afterwards the current item's ActionId, resolved in Start, is used. The
        /// IsAxisBinding check keeps values above 3 out of the switch.
        /// </summary>
        private int GetActionId()
        {
            if (!this.IsAxisBinding)
            {
                return this.currentItem.ActionId;
            }
            switch (this.axisIndex)
            {
                default:
                    throw new Exception("Test!");
                case 0:
                    return this.upActionId;
                case 1:
                    return this.downActionId;
                case 2:
                    return this.leftActionId;
                case 3:
                    return this.rightActionId;
            }
        }
        
        private string GetButtonName(ControllerElementIdentifier button)
        {
            return this.IsAxisBinding ? GetBeautifulAxisButtonName(button.name) : button.name;
        }

        private void Initialize()
        {
            this.rewiredPlayer = ReInput.players.GetPlayer("Player0");
            // Null when Player0 has no joystick, which makes Start and OnStartRebinding return
            // early.
            this.joystick = this.rewiredPlayer.controllers.Joysticks.FirstOrDefault();
        }
        
        /// <summary>
        /// Within the axis steps only the notice text moves to the next direction; once axisIndex
        /// reaches 4 and on every later step, buttonIndex advances and Rebind starts the next item
        /// or saves. Example: binding Right moves axisIndex from 3 to 4 and buttonIndex from 0 to
        /// 1.
        /// </summary>
        private void ProgressBinding()
        {
            this.axisIndex++;

            if (this.IsAxisBinding)
            {
                NoticeText.text = Localizer.Format(
                    UILocalizationKeys.OptionsMenu_GamepadRebind_RebindStartedText,
                    axisActions[this.axisIndex].ToString());
            }
            else
            {
                this.buttonIndex++;

                this.Rebind();
            }
        }

        private void Start()
        {
            FocusManager.Focus(this.FocusedButton);
            NoticeText.text = Localizer.Get(UILocalizationKeys.OptionsMenu_GamepadRebind_WelcomeText);

            // Direction ids are looked up by action name; GetActionId and the labelling below
            // compare against them.
            this.upActionId = ReInput.mapping.GetAction("Up").id;
            this.downActionId = ReInput.mapping.GetAction("Down").id;
            this.leftActionId = ReInput.mapping.GetAction("Left").id;
            this.rightActionId = ReInput.mapping.GetAction("Right").id;

            GamepadWatcher.LoadControllersMap();

            if (this.joystick == null)
            {
                return;
            }

            this.currentMap = rewiredPlayer.controllers.maps.GetAllMaps().First();

            // init buttons
            foreach (ActionElementMap map in this.currentMap.AllMaps)
            {
                int id = map.actionId;

                if(id==0)
                    continue;

                string actionName = ReInput.mapping.GetAction(id).name;

                // The action name is matched to an item's GameKey name ignoring case; elements of
                // actions with no item are skipped.
                GamepadMapItem item = MapItems.FirstOrDefault(it => it.ActionGameKey.ToString().Equals(actionName, StringComparison.OrdinalIgnoreCase));

                if (item == null)
                    continue;
                string buttonName = map.elementIdentifierName;

                // Labels of the four direction actions drop the axis suffix.
                if (id == this.upActionId || id == this.downActionId || id == this.leftActionId || id == this.rightActionId)
                {
                    buttonName = GetBeautifulAxisButtonName(buttonName);
                }
                item.SetButtonText(buttonName);
            }

            foreach (GamepadMapItem mapItem in MapItems)
            {
                // Each item's ActionId comes from the Rewired action with its GameKey name; an id
                // of 0 throws.
                mapItem.ActionId = ReInput.mapping.GetAction(mapItem.ActionGameKey.ToString()).id;

                if (mapItem.ActionId == 0)
                {
                    throw new Exception("Cannot get action it for map item with key: " + mapItem.ActionGameKey);
                }
            }

            buttons = this.joystick.ElementIdentifiers;
        }
        
        private void Update()
        {
            // Nothing is polled outside a rebinding session.
            if (!this.isRebinding)
            {
                return;
            }

            // Both pollers run each frame; a button pressed during the axis steps is bound to the
            // current direction because GetActionId follows axisIndex.
            this.UpdateBinderAxis();
            this.UpdateBinderButton();
            return;
        }
        
        private void UpdateBinderAxis()
        {

            // Axes are scanned in order and the first one pushed past 0.85 is bound.
            foreach (ControllerElementIdentifier button in this.buttons)
            {
                if (button.elementType != ControllerElementType.Axis)
                {
                    continue;
                }

                float axisValue = this.joystick.GetAxisById(button.id);

                // Within 0.2 counts as centred and doesn't block the reset below.
                if (Math.Abs(axisValue) <= 0.2f)
                {
                    continue;
                }

                // While waiting for a reset, any axis past 0.2 ends the frame with the flag still
                // set, skipping the clearing at the end.
                if (this.isWaitAxisReset)
                {
                    return;
                }

                // Values between 0.2 and 0.85 are ignored, so only a firm push binds.
                if (Math.Abs(axisValue) <= 0.85f)
                {
                    continue;
                }

                int controllerElementIndex = button.id;
                Pole pole = Pole.Positive;
                AxisRange axisRange = AxisRange.Positive;

                // The sign picks the half of the axis: 0.9 maps the positive range, -0.9 the
                // negative; the pole stays positive.
                if (axisValue <= 0f)
                {
                    axisRange = AxisRange.Negative;
                }
                int buttonActionId = this.GetActionId();
                this.currentMap.CreateElementMap(
                    buttonActionId, 
                    pole, 
                    controllerElementIndex, 
                    ControllerElementType.Axis, 
                    axisRange, 
                    false);
                this.isWaitAxisReset = true;

                this.currentItem.SetButtonText(this.GetButtonName(button));
                this.ProgressBinding();
                return;
            }
            // Reached only when no axis was past 0.2 this frame.
            this.isWaitAxisReset = false;
        }

        private void UpdateBinderButton()
        {
            // Binds the first element whose button went down this frame, with the full axis range;
            // if that element is not of Button type the scan ends for the frame without binding.
            foreach (ControllerElementIdentifier button in this.buttons)
            {
                if (!this.joystick.GetButtonDownById(button.id))
                {
                    continue;
                }
                if (button.elementType != ControllerElementType.Button)
                {
                    break;
                }
                int actionID = this.GetActionId();
                this.currentMap.CreateElementMap(
                    actionID, 
                    Pole.Positive, 
                    button.id, 
                    ControllerElementType.Button, 
                    AxisRange.Full, 
                    false);

                this.currentItem.SetButtonText(this.GetButtonName(button));
                this.ProgressBinding();
                return;
            }
        }

        /// <summary>
        /// Delay passed to ExecuteTimed in Rebind before captured input is released.
        /// </summary>
        private readonly float releaseInputTime = 300f;

        /// <summary>
        /// Label shown on the item awaiting input.
        /// </summary>
        private readonly string waitingForRebindText = "???";
    }
}

/*
 * Maps game actions of type TGameKey to up to two Unity key codes each, and turns polled keyboard
 * and Rewired joystick state into per-poll down, hold and up sets for those actions. Two
 * dictionaries mirror each other: bindingGameKeyToUnityKey gives each action its KeyBinding, and
 * unityKeyToGameKeyBinding gives each bound key its single action. AcceptKeys is a snapshot of the
 * second map's keys, and Update walks that snapshot. Bindings start from the derived class's
 * defaults at construction and can be replaced through SetBindings or Load, which parses the XML
 * fragment that Save writes. While any object holds a capture, Update wipes all key state instead
 * of polling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.Scripts;
using Rewired;
using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.GenericInput
{
    /// <summary>
    /// TGameKey values are turned into text with ToString for XML element names and Rewired button
    /// names, and read back through the TryParse extension when loading.
    /// </summary>
    public abstract class BaseGameInput<TGameKey> where TGameKey : struct
    {
        /// <summary>
        /// Filled by the derived class's SetupDefaultKeyBinding. It is also the fallback for
        /// SetDefaultBinding, for a failed load and for actions that a load leaves without any key.
        /// </summary>
        protected readonly Dictionary<TGameKey, KeyBinding>
            DefaultBindingGameKeyToUnityKey;

        /// <summary>
        /// The per-action binding as stored and saved; a key refused because another action owns it
        /// is stored here as null.
        /// </summary>
        private readonly Dictionary<TGameKey, KeyBinding> bindingGameKeyToUnityKey;

        /// <summary>
        /// Owners that currently block input; input stays captured until the last of them is
        /// released.
        /// </summary>
        private readonly HashSet<object> capturedInputControls = new HashSet<object>();

        /// <summary>
        /// Actions that went from released to held in the latest Update, or through PressKey since
        /// then.
        /// </summary>
        private readonly HashSet<TGameKey> gameKeysDown = new HashSet<TGameKey>();

        /// <summary>
        /// Actions with at least one bound Unity key currently held; an action bound to two keys
        /// stays here until both are released.
        /// </summary>
        private readonly HashSet<TGameKey> gameKeysHold = new HashSet<TGameKey>();

        /// <summary>
        /// Actions whose last held key was released during the latest Update.
        /// </summary>
        private readonly HashSet<TGameKey> gameKeysUp = new HashSet<TGameKey>();

        /// <summary>
        /// Used as a set of the physical keys seen held at the last poll; key and value are always
        /// the same code.
        /// </summary>
        private readonly Dictionary<KeyCode, KeyCode> unityKeysHold =
            new Dictionary<KeyCode, KeyCode>(new KeyCodeDefaultComparer());

        /// <summary>
        /// Reverse map in which each Unity key belongs to at most one action when bound through
        /// BindKey, which refuses keys that are already taken.
        /// </summary>
        private readonly Dictionary<KeyCode, TGameKey> unityKeyToGameKeyBinding =
            new Dictionary<KeyCode, TGameKey>(KeyCodeComparer.Instance);

        private bool isInputCaptured;

        /// <summary>
        /// Both abstract members are called here, before the derived constructor body runs, so
        /// KeyComparer and SetupDefaultKeyBinding must not rely on state that constructor sets. The
        /// dictionaries must exist before SetupDefaultKeyBinding fills the defaults.
        /// SetDefaultBinding then copies the defaults into the live maps and builds AcceptKeys.
        /// </summary>
        protected BaseGameInput()
        {
            this.bindingGameKeyToUnityKey = new Dictionary<TGameKey, KeyBinding>(this.KeyComparer);
            this.DefaultBindingGameKeyToUnityKey = new Dictionary<TGameKey, KeyBinding>(this.KeyComparer);
            this.SetupDefaultKeyBinding();
            this.SetDefaultBinding();
        }

        public event Action BindingChanged;

        public KeyCode[] AcceptKeys { get; private set; }

        public bool IsInputCaptured => this.isInputCaptured;

        public bool IsInputChanged { get; private set; }

        public abstract IEqualityComparer<TGameKey> KeyComparer { get; }

        protected abstract object ConfigKey { get; }

        protected abstract void SetupDefaultKeyBinding();

        /// <summary>
        /// Removes only the down edge and leaves the action in the hold set, so a caller can
        /// consume a press without a release being reported.
        /// </summary>
        protected void ReleaseGameKeyDown(TGameKey gameKey)
        {
            this.IsInputChanged = true;
            this.gameKeysDown.Remove(gameKey);
        }

        /// <summary>
        /// Each of the two keys is bound separately. A key already owned by another action is
        /// logged and dropped from the stored binding, while the other key is kept. AcceptKeys is
        /// not refreshed here; SetBindings and the load path call UpdateAcceptedKeys after their
        /// loops.
        /// </summary>
        public void BindKey(TGameKey gameKey, KeyBinding unityKeys)
        {
            if (!this.BindKey(gameKey, unityKeys.Key))
            {
                unityKeys = new KeyBinding(null, unityKeys.AltKey);
            }

            if (!this.BindKey(gameKey, unityKeys.AltKey))
            {
                unityKeys = new KeyBinding(unityKeys.Key, null);
            }

            this.bindingGameKeyToUnityKey[gameKey] = unityKeys;
        }

        public void CaptureInput(object obj)
        {
            if (this.capturedInputControls.Contains(obj))
            {
                return;
            }

            this.capturedInputControls.Add(obj);
            // A repeated capture by the same owner returns early and changes nothing.
            this.isInputCaptured = true;
        }

        public void ClearBindings()
        {
            this.bindingGameKeyToUnityKey.Clear();
            this.unityKeyToGameKeyBinding.Clear();
            this.UpdateAcceptedKeys();
        }

        public void ClearInputCaptured()
        {
            // Drops every owner at once, whoever captured.
            this.capturedInputControls.Clear();
            this.isInputCaptured = false;
        }

        public TGameKey? GetGameKey(KeyCode keyCode)
        {
            TGameKey key;
            // Returns null for a key with no action, which Update and the release check rely on.
            return this.unityKeyToGameKeyBinding.TryGetValue(keyCode, out key) ? key : (TGameKey?)null;
        }

        public KeyBinding GetKeyBinding(TGameKey action)
        {
            return this.bindingGameKeyToUnityKey.Find(action);
        }

        public Dictionary<TGameKey, KeyBinding> GetKeyBindings()
        {
            // Returns a copy, so callers can edit it and pass it back to SetBindings without
            // touching live state.
            return this.bindingGameKeyToUnityKey.ToDictionary(p => p.Key, p => p.Value);
        }

        public bool IsGameKeyDown(TGameKey key)
        {
            return this.gameKeysDown.Contains(key);
        }

        public bool IsGameKeyHold(TGameKey key)
        {
            return this.gameKeysHold.Contains(key);
        }

        public bool IsGameKeyUp(TGameKey key)
        {
            return this.gameKeysUp.Contains(key);
        }

        public void Load()
        {
            var serializedBindings = Global.Config[this.ConfigKey];
            // An empty or missing setting keeps the current bindings, which right after
            // construction are the defaults.
            if (!string.IsNullOrEmpty(serializedBindings))
            {
                this.DeserializeAndLoad(serializedBindings);
            }
        }

        /// <summary>
        /// Simulates a press through the action's primary key, or through its alternate key when
        /// there is no primary. The next Update clears the down set. If that key is in AcceptKeys
        /// but not physically held, that Update also sees it as released and reports the action as
        /// up, so a simulated press lasts one poll. A key that is already held adds no second down
        /// edge.
        /// </summary>
        public void PressKey(TGameKey gameKey)
        {
            var bindings = this.GetKeyBinding(gameKey);
            var key = bindings.GetKey();
            if (key == null)
            {
                return;
            }

            var unityKey = key.Value;
            var holdUnityKeyExists = this.unityKeysHold.ContainsKey(unityKey);
            if (!holdUnityKeyExists)
            {
                this.unityKeysHold.Add(unityKey, unityKey);
                this.gameKeysHold.Add(gameKey);
                this.gameKeysDown.Add(gameKey);
            }

            this.IsInputChanged = true;
        }

        public void ReleaseInput(object obj)
        {
            if (!this.capturedInputControls.Contains(obj))
            {
                return;
            }

            this.capturedInputControls.Remove(obj);
            // The captured flag is recomputed from the remaining owners; unknown owners were
            // ignored above.
            this.isInputCaptured = this.capturedInputControls.Count > 0;
        }

        public void Save()
        {
            // Stores the fragment built by Serialize under ConfigKey, where Load reads it back.
            Global.Config.SetSetting(this.ConfigKey, this.Serialize(), false);
        }

        public void SetBindings(Dictionary<TGameKey, KeyBinding> keyBindings)
        {
            // ClearBindings and the final UpdateAcceptedKeys each raise BindingChanged, so
            // listeners get two notifications. A key shared between entries goes to whichever
            // action is bound first, because BindKey refuses it for later ones.
            this.ClearBindings();
            foreach (var pair in keyBindings)
            {
                this.BindKey(pair.Key, pair.Value);
            }

            this.UpdateAcceptedKeys();
        }

        /// <summary>
        /// Unlike BindKey, this writes the reverse map with the indexer. If two default actions
        /// share a key, the one processed later owns it while both keep it in their binding. Hold,
        /// down and up state is not touched.
        /// </summary>
        public void SetDefaultBinding()
        {
            this.bindingGameKeyToUnityKey.Clear();
            this.unityKeyToGameKeyBinding.Clear();

            foreach (var pair in this.DefaultBindingGameKeyToUnityKey)
            {
                var gameKey = pair.Key;
                var keyCode = pair.Value;
                this.bindingGameKeyToUnityKey[gameKey] = keyCode;

                if (keyCode.Key != null)
                {
                    this.unityKeyToGameKeyBinding[keyCode.Key.Value] = gameKey;
                }

                if (keyCode.AltKey != null)
                {
                    this.unityKeyToGameKeyBinding[keyCode.AltKey.Value] = gameKey;
                }
            }

            this.UpdateAcceptedKeys();
        }

        /// <summary>
        ///     Raises event IsGameKeyDown and proxies it to the KeyHold event
        ///     to simulate a regular KeyDown/KeyUp behaviour.
        /// </summary>
        public void Update()
        {
            // While captured, all state including held keys is wiped without reporting up edges.
            // Keys still physically held when the capture ends therefore produce a fresh down edge
            // on the first uncaptured poll. IsInputChanged keeps its previous value meanwhile.
            if (this.isInputCaptured)
            {
                // clear input
                this.unityKeysHold.Clear();
                this.gameKeysHold.Clear();
                this.gameKeysDown.Clear();
                this.gameKeysUp.Clear();

                return;
            }

            Player rewiredPlayer;
            // Rewired is consulted only when it is ready and at least one joystick is connected.
            // Player 0's button named after the action's ToString then serves as an extra source
            // for every action except the one named Screenshot.
            if (ReInput.isReady && ReInput.controllers.joystickCount > 0)
            {
                rewiredPlayer = ReInput.players.GetPlayer(0);
            }
            else
            {
                rewiredPlayer = null;
            }

            var isChanged = false;
            // Down and up are rebuilt on every call, while both hold collections persist between
            // calls.
            this.gameKeysDown.Clear();
            this.gameKeysUp.Clear();

            for (var index = 0; index < this.AcceptKeys.Length; index++)
            {
                var unityKey = this.AcceptKeys[index];

                var gameKey = this.GetGameKey(unityKey);
                if (gameKey == null)
                {
                    return;
                }

                var gameKeyValue = gameKey.Value;
                var isKeyDown = Input.GetKey(unityKey);
                if (!isKeyDown && rewiredPlayer != null && !gameKeyValue.ToString().Equals("Screenshot"))
                {
                    isKeyDown = rewiredPlayer.GetButton(gameKeyValue.ToString());
                }

                var isUnityKeyHold = this.unityKeysHold.ContainsKey(unityKey);

                // Press edge: the key is recorded, and the action gets a down edge only if it was
                // not already held through another key. Example: with Space and W both bound to
                // one action, pressing Space gives a down edge; pressing W while Space is held
                // adds W to unityKeysHold but gives no second down edge.
                if (isKeyDown && !isUnityKeyHold)
                {
                    isChanged = true;
                    this.unityKeysHold.Add(unityKey, unityKey);
                    if (this.gameKeysHold.Add(gameKeyValue))
                    {
                        this.gameKeysDown.Add(gameKeyValue);
                    }
                }
                else if (!isKeyDown && isUnityKeyHold)
                {
                    // Release edge, continuing the example: releasing Space while W is held
                    // reports nothing. Releasing W afterwards removes the action from the hold set
                    // and reports it as up.
                    isChanged = true;
                    this.unityKeysHold.Remove(unityKey);
                    // the action stays held while another of its keys is
                    if (!this.unityKeysHold.Keys.Any(k => gameKeyValue.Equals(this.GetGameKey(k))))
                    {
                        this.gameKeysHold.Remove(gameKeyValue);
                        this.gameKeysUp.Add(gameKeyValue);
                    }
                }
            }

            // True only if some key changed state during this poll.
            this.IsInputChanged = isChanged;
        }

        /// <summary>
        /// A null key counts as success, so an absent slot stays absent rather than being cleared.
        /// For a taken key, a warning is logged, the existing owner is kept and false is returned.
        /// </summary>
        private bool BindKey(TGameKey gameKey, KeyCode? key)
        {
            if (key == null)
            {
                return true;
            }

            if (!this.unityKeyToGameKeyBinding.ContainsKey(key.Value))
            {
                this.unityKeyToGameKeyBinding[key.Value] = gameKey;
                return true;
            }

            Global.Logger.Write(
                $"Can't bind key {key.Value} on action {gameKey} as it already bound to action {this.unityKeyToGameKeyBinding[key.Value]}",
                LogSeverity.Warning);
            return false;
        }

        /// <summary>
        /// Wraps the stored fragment in a root element again, because Serialize saved only the
        /// inner XML. Bindings are cleared first, so actions whose elements are skipped stay
        /// unbound until SetMissingKeys gives them their defaults. Any exception, including
        /// malformed XML, is logged and reverts to the full default binding.
        /// </summary>
        private void DeserializeAndLoad(string bindingsXml)
        {
            try
            {
                this.ClearBindings();

                var root = XElement.Parse("<root>" + bindingsXml + "</root>");

                foreach (var element in root.Elements())
                {
                    KeyCode? key = null;
                    KeyCode? altKey = null;
                    // Elements with no attributes, or whose name the TryParse extension does not
                    // accept as a TGameKey, are skipped.
                    if (!element.HasAttributes
                        || !element.Name.LocalName.TryParse(out TGameKey gameKey))
                    {
                        continue;
                    }

                    var xKey = element.Attribute("key");
                    if (xKey != null)
                    {
                        xKey.Value.TryParseNullable(out key);
                    }

                    var xAltKey = element.Attribute("alt_key");
                    if (xAltKey != null)
                    {
                        xAltKey.Value.TryParseNullable(out altKey);
                    }

                    this.BindKey(gameKey, new KeyBinding(key, altKey));
                }

                this.SetMissingKeys();

                this.UpdateAcceptedKeys();
            }
            catch (Exception ex)
            {
                Global.Logger.LogException(ex, "Unable to load keys binding");
                this.SetDefaultBinding();
            }
        }

        private void OnBindingChanged()
        {
            this.BindingChanged?.Invoke();
        }

        /// <summary>
        /// Each action becomes an element named by its ToString, with optional key and alt_key
        /// attributes holding the KeyCode names. For example, an action Jump bound only to Space is
        /// saved as a Jump element with key set to Space. A binding with neither key becomes an
        /// element without attributes, which DeserializeAndLoad skips. Reading the inner XML drops
        /// the root wrapper.
        /// </summary>
        private string Serialize()
        {
            var bindingsNode = new XElement(
                "root",
                this.bindingGameKeyToUnityKey.Select(
                    p =>
                    {
                        var element = new XElement(p.Key.ToString());
                        var bindings = p.Value;
                        if (bindings.Key != null)
                        {
                            element.Add(new XAttribute("key", bindings.Key));
                        }

                        if (bindings.AltKey != null)
                        {
                            element.Add(new XAttribute("alt_key", bindings.AltKey));
                        }

                        return element;
                    }));

            string serializedBindings;
            using (var reader = bindingsNode.CreateReader())
            {
                reader.MoveToContent();
                serializedBindings = reader.ReadInnerXml();
            }

            return serializedBindings;
        }

        /// <summary>
        /// Walks every value of TGameKey; an action counts as bound when either of its keys
        /// survived loading. Actions with no default entry stay unbound. The default goes through
        /// BindKey, so a default key already taken by a loaded action is refused and logged.
        /// </summary>
        private void SetMissingKeys()
        {
            foreach (var gameKey in EnumExtensions.GetValues<TGameKey>())
            {
                if (this.bindingGameKeyToUnityKey.TryGetValue(gameKey, out KeyBinding bindings)
                    && (bindings.Key != null || bindings.AltKey != null))
                {
                    continue;
                }

                KeyBinding defaultBindings;
                if (!this.DefaultBindingGameKeyToUnityKey.TryGetValue(gameKey, out defaultBindings))
                {
                    continue;
                }

                Global.Logger.Write(
                    $"No key bind to {gameKey}; setting default: {defaultBindings}",
                    LogSeverity.Important);
                this.BindKey(gameKey, defaultBindings);
            }
        }

        private void UpdateAcceptedKeys()
        {
            // AcceptKeys is a copy, so Update iterates a stable array. It lags behind the reverse
            // map until this method runs again.
            this.AcceptKeys = this.unityKeyToGameKeyBinding.Keys.ToArray();
            this.OnBindingChanged();
        }

        /// <summary>
        /// Equality and hash both use the KeyCode's integer value.
        /// </summary>
        private class KeyCodeComparer : IEqualityComparer<KeyCode>
        {
            public static readonly KeyCodeComparer Instance = new KeyCodeComparer();

            public bool Equals(KeyCode x, KeyCode y)
            {
                return x == y;
            }

            public int GetHashCode(KeyCode obj)
            {
                return (int)obj;
            }
        }
    }
}

// Stand-in for UnityEngine.Animator, written for this project (Dinocide scripts on .NET); not Unity's code.
// Keeps its parameters, layer weights and the current state of each layer; there are no clips and no
// transitions: the state changes by Play. The states a controller holds are engine data, added by the
// host or a test with AddState.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        private readonly HashSet<int> triggers = new HashSet<int>();

        private readonly List<Layer> layers = new List<Layer> { new Layer("Base Layer", 1f) };

        // The controller's states (engine data), kept as replaced arrays so that Instantiate copies them.
        private string[] definedStates = new string[0];

        private int[] definedStateLayers = new int[0];

        public int layerCount
        {
            get
            {
                this.SyncStates();
                return this.layers.Count;
            }
        }

        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }

            unchecked
            {
                var hash = 2166136261u;
                foreach (var c in name)
                {
                    hash = (hash ^ c) * 16777619u;
                }

                return (int)hash;
            }
        }

        /// <summary>Adds a state (engine data) to a layer, making the layer if needed; the first one is the default.</summary>
        public void AddState(string stateName, int layerIndex = 0)
        {
            this.definedStates = this.definedStates.Concat(new[] { stateName }).ToArray();
            this.definedStateLayers = this.definedStateLayers.Concat(new[] { layerIndex }).ToArray();
            this.SyncStates();
        }

        public bool HasState(int layerIndex, int stateId)
        {
            this.SyncStates();
            return layerIndex >= 0 && layerIndex < this.layers.Count
                   && this.layers[layerIndex].States.Any(s => StringToHash(s) == stateId
                                                            || StringToHash(this.layers[layerIndex].Name + "." + s) == stateId);
        }

        public void Play(string stateName)
        {
            this.SyncStates();
            var index = this.FindLayerOf(stateName);
            if (index < 0 || index >= this.layers.Count)
            {
                index = 0;
            }

            var target = this.layers[index];
            // A state the layers lack is added to the first layer and entered here, while Unity
            // warns that the state cannot be found and leaves the layer as it was.
            if (!target.States.Contains(stateName))
            {
                target.States.Add(stateName);
            }

            target.Current = stateName;
            target.EnteredAt = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            this.SyncStates();
            var layer = this.layers[layerIndex];
            return new AnimatorStateInfo(layer.Name, layer.Current, 1f, Time.time - layer.EnteredAt);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            this.SyncStates();
            if (layerIndex < 0 || layerIndex >= this.layers.Count)
            {
                Debug.LogWarning("Animator " + this.name + ": no layer " + layerIndex);
                return;
            }

            this.layers[layerIndex].Weight = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return this.layers[layerIndex].Weight;
        }

        public void SetBool(string name, bool value)
        {
            // Any parameter name is stored here, while Unity sets only parameters its controller
            // defines and warns about any other name.
            this.bools[StringToHash(name)] = value;
        }

        public bool GetBool(string name)
        {
            return this.bools.TryGetValue(StringToHash(name), out var value) && value;
        }

        public void SetFloat(string name, float value)
        {
            this.floats[StringToHash(name)] = value;
        }

        public void SetTrigger(string name)
        {
            this.triggers.Add(StringToHash(name));
        }

        public void ResetTrigger(string name)
        {
            this.triggers.Remove(StringToHash(name));
        }

        /// <summary>Whether a trigger is set and not yet reset (no transition consumes it here).</summary>
        public bool IsTriggerSet(string name)
        {
            return this.triggers.Contains(StringToHash(name));
        }

        private void SyncStates()
        {
            for (var i = 0; i < this.definedStates.Length; i++)
            {
                var layerIndex = this.definedStateLayers[i];
                while (this.layers.Count <= layerIndex)
                {
                    this.layers.Add(new Layer("Layer " + this.layers.Count, 0f));
                }

                var layer = this.layers[layerIndex];
                if (!layer.States.Contains(this.definedStates[i]))
                {
                    layer.States.Add(this.definedStates[i]);
                }

                if (layer.Current == null)
                {
                    layer.Current = this.definedStates[i];
                    layer.EnteredAt = Time.time;
                }
            }
        }

        private int FindLayerOf(string stateName)
        {
            return this.layers.FindIndex(l => l.States.Contains(stateName));
        }

        private sealed class Layer
        {
            public Layer(string name, float weight)
            {
                this.Name = name;
                this.Weight = weight;
            }

            public readonly List<string> States = new List<string>();

            public string Name { get; }

            public float Weight { get; set; }

            public string Current { get; set; }

            public float EnteredAt { get; set; }
        }
    }
}

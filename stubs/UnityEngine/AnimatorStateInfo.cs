// Stand-in for UnityEngine.AnimatorStateInfo, written for this project (Dinocide scripts on .NET); not Unity's code.
// The state an Animator layer is in: its name (by hash) and time in it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(string layerName, string stateName, float length, float timeInState)
        {
            this.shortNameHash = stateName == null ? 0 : Animator.StringToHash(stateName);
            this.fullPathHash = stateName == null ? 0 : Animator.StringToHash(layerName + "." + stateName);
            this.normalizedTime = length > 0f ? timeInState / length : 0f;
        }

        private int shortNameHash { get; }

        private int fullPathHash { get; }

        public float normalizedTime { get; }

        /// <summary>True for the state's name or its "Layer.State" path.</summary>
        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash != 0 && (hash == this.shortNameHash || hash == this.fullPathHash);
        }
    }
}

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    using UnityEngine;

    /// <summary>
    /// Holds only the Enabled flag and acts on nothing itself.
    /// </summary>
    public class EffectWaterEnvironment : MonoBehaviour
    {
        public bool Enabled;
    }
}

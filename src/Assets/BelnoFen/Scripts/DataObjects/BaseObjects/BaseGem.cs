/*
 * Gem item carrying an integer GemValue; the setter skips unchanged values and raises no event.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseGem : BaseObject
    {
        private int gemValue;

        public int GemValue
        {
            get => gemValue;
            set
            {
                if (gemValue == value)
                {
                    return;
                }
                gemValue = value;
            }
        }
    }
}

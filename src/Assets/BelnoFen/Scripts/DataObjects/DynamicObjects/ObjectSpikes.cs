/*
 * Spikes object data that only sets its name; the price stays at the base 0.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.DynamicObjects
{
    public class ObjectSpikes : BaseObject
    {
        public ObjectSpikes()
        {
            Name = "Spikes";
        }
    }
}

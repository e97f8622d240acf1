/*
 * Camp fire object data: a BaseObject named in its constructor that keeps the default price of 0.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.DynamicObjects
{
    public class ObjectCampFire : BaseObject
    {
        public ObjectCampFire()
        {
            Name = "Camp Fire";
        }
    }
}

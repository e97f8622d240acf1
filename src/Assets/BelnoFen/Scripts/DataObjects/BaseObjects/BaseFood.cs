/*
 * Food item whose SatietyValue only subclasses can set.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseFood : BaseObject
    {
        public float SatietyValue { get; protected set; }
    }
}

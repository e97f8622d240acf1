/*
 * Serializable egg item with no data beyond the base name and price.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseEgg : BaseObject
    {

    }
}

/*
 * Monster character data: the base health rules plus a freely settable integer Damage.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.CharacterObjects
{
    [Serializable]
    public class CharacterMonster : BaseCharacter
    {
        public int Damage { get; set; }
    }
}

/*
 * Mount claw attack bound to ObjectWeaponClaws. It declares nothing, so all of its behaviour comes
 * from BaseMountAttackModel<ObjectWeaponClaws>.
 */
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
    public class WeaponClawsModel : BaseMountAttackModel<ObjectWeaponClaws>
    {
    }
}

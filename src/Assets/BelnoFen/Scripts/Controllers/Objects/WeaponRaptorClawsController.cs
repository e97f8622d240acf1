/*
 * Raptor claws use the base WeaponController behaviour unchanged.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class WeaponRaptorClawsController : WeaponController
    {
    }
}

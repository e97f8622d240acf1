/*
 * Raptor mount that sends held Ability_A to its claw lunge and held Attack_B to the standard mount
 * attack. With neither key held, it clears the attacking animation flag. Awake links the claws
 * component on the attack trigger to this mount before base registration, and Start disables the
 * trigger until a lunge opens it.
 */
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Models.Enemies;
using UnityEngine;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
    public class MountRaptorModel : MountModel
    {
        public BoxCollider2D AttackTriggerCollider;
        private WeaponRaptorClaws claws;
        private EnemyModel enemy;

        public override void Attack()
        {
            if (GameInput.IsGameKeyHold(Enums.GameKey.Ability_A))
            {
                // Called every frame while the key is held; Fire's own CanAttack and energy checks
                // limit this to one lunge per window.
                claws.Fire();
            }
            else if (GameInput.IsGameKeyHold(Enums.GameKey.Attack_B))
            {
                base.Attack();
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("isAttacking", false);
            }
        }

        protected override void Start()
        {
            base.Start();
            AttackTriggerCollider.enabled = false;
        }

        protected override void Awake()
        {
            claws =
                AttackTriggerCollider.GetComponent<WeaponRaptorClaws>();
            claws.Player = gameObject;
            base.Awake();
        }
    }
}

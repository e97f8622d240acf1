/*
 * Stationary ranged enemy. Start turns off movement, and Update runs the base detection with a
 * 15-unit range every frame. When playerDetector is set and CanAttack is true, it spawns a
 * PolypWeapon projectile aimed at the player, plays the Attack animation and the shoot sound, and
 * starts AttackDelay. AttackDelay holds CanAttack false for two seconds, so the polyp fires at
 * most once every two seconds.
 */
using UnityEngine;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies;
using System.Collections;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyPolypModel : EnemyModel
    {
        public GameObject PolypWeapon;

        float detectRange = 15;
        float projectileSpeed = 10;

        WeaponPolypProjectile polypProjectile;

        protected override void Start()
        {
            base.Start();
            CanMove = false;
        }

        protected override void Update()
        {
            base.Update();
            DetectPlayer(detectRange);

            if (playerDetector && CanAttack)
            {
                CreateProjectile();
            }
        }

        IEnumerator AttackDelay()
        {
            CanAttack = false;
            yield return new WaitForSeconds(2f);
            CanAttack = true;
        }

        void CreateProjectile()
        {
            Vector3 playerDirection = playerDetector.transform.position;

            var instance = Instantiate(PolypWeapon, transform.position, Quaternion.identity);

            polypProjectile = polypProjectile ?? instance.GetComponent<WeaponPolypProjectile>();

            Rigidbody2D weaponRigidbody = instance.GetComponent<Rigidbody2D>();
            // Points from the polyp to the player's position at the moment of firing. It is
            // normalized to length 1, so projectileSpeed alone scales the launch.
            Vector3 shootDirection = playerDirection - transform.position;
            shootDirection = shootDirection.normalized;

            weaponRigidbody.velocity = shootDirection * projectileSpeed;
            // The velocity is set first and the impulse is then added on top of it, so both lines
            // shape the projectile's starting speed.
            weaponRigidbody.AddForce(shootDirection * projectileSpeed, ForceMode2D.Impulse);

            animator.SetTrigger("Attack");
            AudioSystem.PlaySound(SoundMonster.polyp_shoot);
            StartCoroutine(AttackDelay());
        }
    }
}

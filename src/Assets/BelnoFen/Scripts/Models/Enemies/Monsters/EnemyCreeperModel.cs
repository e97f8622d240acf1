/*
 * Thorn-spitting monster that starts immobile and wakes when the player comes near. Update fires
 * the PlayerDetected trigger while the player is within detectRadius and SetActive has not run;
 * SetActive then enables movement and shrinks the radius to 2. While the creeper is enabled, every
 * HealthChanged event sprays a fan of thorns. Die calls Explode only once, and Deathrattle sprays
 * ten thorns and destroys the object 0.3 seconds later.
 */
using UnityEngine;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Utilities;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyCreeperModel : EnemyModel
    {
        public GameObject CreepThorn;

        private float detectRadius = 10;
        private BaseWeaponModel thornWeaponModel;
        private bool detected;
        private float thornsOffsetX = 1f;
        private float thornsOffsetY = 0.05f;
        /// <summary>
        /// Starts at the thorn weapon's ProjectilesCountMax, read in Start.
        /// </summary>
        private float thornsQty;
        private float thornsSpeed = 100f;

        private SpriteRenderer creepSpriteRenderer;

        private bool explode;
        /// <summary>
        /// An integer divisor that splits the thorns into groups with different force offsets.
        /// </summary>
        private int divider = 3;

        public void SetActive()
        {
            detected = true;
            CanMove = true;
            detectRadius = 2;
        }

        /// <summary>
        /// The amount argument is not used; the thorn count comes from thornsQty.
        /// </summary>
        void SpreadThorns(float amount)
        {
            // Logs a warning and pauses the editor when no thorn prefab is assigned.
            if (!CreepThorn)
            {
                Debug.LogWarning("Thorn Game Object not assigned!");
                Debug.Break();
            }
            float offsetX = -1;
            float offsetY = 0;
            for (int i = 0; i < thornsQty; i++)
            {
                var thorn =
                Instantiate(CreepThorn,
                    new Vector3(transform.position.x, transform.position.y + creepSpriteRenderer.bounds.size.y),
                    Quaternion.identity) as GameObject;
                thorn.transform.Rotate(new Vector3(0, 0, 1), 90);
                var rb = thorn.GetComponent<Rigidbody2D>();
                // With divider 3, thorns 0 to 2 add 0.2 to x and 0.05 to y, thorns 3 to 5 add 0.2
                // to x and subtract 0.05 from y, and from thorn 6 on both decrease; x runs -0.8,
                // -0.6, -0.4, -0.2, 0, 0.2, 0, -0.2.
                offsetX += i / divider > 1 ? -0.2f : 0.2f;
                offsetY += i / divider >= 1 ? -0.05f : 0.05f;
                // Each thorn gets an upward impulse of (offsetX plus a random value from -0.1 to
                // 0.1, offsetY + 1.2) times 100, launched from one sprite height above the
                // creeper.
                rb.AddForce(new Vector2(offsetX + MathUtilities.RandomFloat(-0.1f, 0.1f), offsetY + 1.2f) * 100,
                    ForceMode2D.Impulse);
            }
        }

        protected override void Start()
        {
            base.Start();
            CanMove = false;
            thornWeaponModel = CreepThorn.GetComponent<BaseWeaponModel>();
            creepSpriteRenderer = GetComponent<SpriteRenderer>();
            thornsQty = thornWeaponModel.AbstractWeaponDataObject.ProjectilesCountMax;
        }

        protected override void Update()
        {
            base.Update();
            DetectPlayer(detectRadius);
            if (playerDetector
                 && !detected)
            {
                animator.SetTrigger("PlayerDetected");
            }
        }

        public override void Die()
        {
            // Overrides the base removal: the explode flag lets Explode run once, and the object
            // is not destroyed here.
            if (DataObject.IsDead && !explode)
            {
                explode = true;
                Explode();
            }
        }

        public void Deathrattle()
        {
            // The random float is truncated to an int before it is used as the divider.
            divider = (int)MathUtilities.RandomFloat(2, 4);
            thornsQty = 10;
            thornsOffsetX = 0.1f;
            thornsOffsetY = 0.1f;
            thornsSpeed = 10;
            SpreadThorns(0);
            Destroy(gameObject, 0.3f);
        }

        /// <summary>
        /// Subscribed only while enabled and removed in OnDisable, so a disabled creeper does not
        /// spray thorns when its health changes.
        /// </summary>
        private void OnEnable()
        {
            DataObject.HealthChanged += SpreadThorns;
        }

        private void OnDisable()
        {
            DataObject.HealthChanged -= SpreadThorns;
        }
    }
}

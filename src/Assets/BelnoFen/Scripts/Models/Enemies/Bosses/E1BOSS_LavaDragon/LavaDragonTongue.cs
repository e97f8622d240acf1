/*
 * Builds and animates the dragon's tongue out of SegmentsCount circular trigger segments. Start
 * picks a sprite and radius for each segment from TongueSegmentConfigs. UpdateLengthScale moves a
 * timer up to a target and back down to 0, and that timer sets the length scale, x offset and wave
 * height. Update then lays the segments out leftward from the offset on a cosine wave.
 * IsAttackMode, set from outside, decides whether the next extension reaches full attack length or
 * the shorter idle length.
 */
using System.Linq;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon
{
    public class LavaDragonTongue : MonoBehaviour
    {
        public int Damage = 10;

        public float LengthScaleMax = 1.5f;

        public float LengthScaleMin = 0.5f;

        public float CurrentLengthScale;

        public float CurrentOffsetX;

        public float CurrentWaveCoefficient;

        public bool IsAttackMode;

        public float OffsetXMax;

        public float OffsetXMin;

        public int SegmentsCount;

        public float SpeedWave;

        public float TimeAttackDuration;

        public float TimeIdleDuration;

        public TongueSegmentConfig[] TongueSegmentConfigs;

        public float WaveCoefficientMax;

        public float WaveCoefficientMin;

        private Transform cachedTransform;

        private float currentTime;

        /// <summary>
        /// Ramp target: the idle or attack duration while extending, 0 while retracting.
        /// </summary>
        private float currentTimeTarget;

        private float[] segmentSizes;

        private SpriteRenderer[] segmentsRenderers;

        private Transform[] segmentsTransforms;

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag != "Player")
            {
                return;
            }

            var player = collider2D.attachedRigidbody.GetComponent<PlayerModel>();
            if (player)
            {
                player.TakeDamage(Damage, gameObject);
            }
        }

        private void Start()
        {
            this.currentTimeTarget = this.TimeIdleDuration;

            this.cachedTransform = this.transform;

            this.segmentsTransforms = new Transform[this.SegmentsCount];
            this.segmentsRenderers = new SpriteRenderer[this.SegmentsCount];
            this.segmentSizes = new float[this.SegmentsCount];

            // The loop turns CountCoefficient into running sums. Example: 0.3, 0.5, 0.2 become
            // 0.3, 0.8, 1.0, each marking where that config's share of the segments ends.
            var tongueSegmentConfigs = this.TongueSegmentConfigs.ToArray();

            var countCoefficientOffset = 0f;
            for (var i = 0; i < tongueSegmentConfigs.Length; i++)
            {
                var tongueSegmentConfig = tongueSegmentConfigs[i];
                tongueSegmentConfig.CountCoefficient += countCoefficientOffset;
                countCoefficientOffset = tongueSegmentConfig.CountCoefficient;

                tongueSegmentConfigs[i] = tongueSegmentConfig;
            }

            var configIndex = 0;
            var config = tongueSegmentConfigs[0];

            // Segment i uses the first config whose running sum is at least i/SegmentsCount. With
            // 10 segments and sums 0.3/0.8/1.0, segments 0-3 take config 0, 4-8 config 1 and 9
            // config 2. The last sum must reach (SegmentsCount-1)/SegmentsCount, or the index runs
            // past the end of the array.
            for (var i = 0; i < this.SegmentsCount; i++)
            {
                var countCoefficient = (float) i/this.SegmentsCount;
                while (countCoefficient > config.CountCoefficient)
                {
                    config = tongueSegmentConfigs[++configIndex];
                }

                var segmentSprite = config.Sprite;
                var radius = config.Radius;
                
                // The diameter is stored as the spacing between this segment and the previous one.
                this.segmentSizes[i] = radius * 2;

                var segmentObject = new GameObject("Segment")
                {
                    layer = this.gameObject.layer
                };
                var segmentTransform = segmentObject.transform;
                // Passing false keeps the segment at local origin under the tongue rather than
                // preserving a world position.
                segmentTransform.SetParent(this.cachedTransform, false);
                segmentTransform.localScale = Vector3.one;

                var spriteRenderer = segmentObject.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = segmentSprite;

                var circleCollider = segmentObject.AddComponent<CircleCollider2D>();
                circleCollider.radius = radius;
                circleCollider.isTrigger = true;

                this.segmentsRenderers[i] = spriteRenderer;
                this.segmentsTransforms[i] = segmentTransform;
            }
        }

        private void Update()
        {
            var time = Time.time;

            this.UpdateLengthScale();

            var offsetX = 0f;
            for (var i = 0; i < this.segmentsTransforms.Length; i++)
            {
                var t = this.segmentsTransforms[i];
                // The offset adds up, so each segment sits one scaled diameter further left than
                // the one before it.
                offsetX += this.segmentSizes[i]*this.CurrentLengthScale;
                var positionX = this.CurrentOffsetX - offsetX;
                // The phase depends on x and on time, so the wave travels along the tongue at
                // SpeedWave.
                var positionY = this.CurrentWaveCoefficient*Mathf.Cos(positionX + time*this.SpeedWave);
                t.localPosition = new Vector3(positionX, positionY);
                // Segments at x >= 0 are hidden but keep their colliders.
                this.segmentsRenderers[i].enabled = positionX < 0;
            }
        }

        /// <summary>
        /// The timer climbs to the target and is clamped there, then the target is set to 0 and it
        /// falls back. When it reaches 0, the next target is TimeAttackDuration or TimeIdleDuration
        /// depending on IsAttackMode at that moment.
        /// </summary>
        private void UpdateLengthScale()
        {
            if (this.currentTime < this.currentTimeTarget)
            {
                this.currentTime += Time.deltaTime;
                if (this.currentTime >= this.currentTimeTarget)
                {
                    this.currentTime = this.currentTimeTarget;
                    this.currentTimeTarget = 0;
                }
            }
            else
            {
                this.currentTime -= Time.deltaTime;
                if (this.currentTime <= this.currentTimeTarget)
                {
                    this.currentTime = this.currentTimeTarget;
                    this.currentTimeTarget = this.IsAttackMode
                                                 ? this.TimeAttackDuration
                                                 : this.TimeIdleDuration;
                }
            }

            // Divides by the attack duration even when idling, so an idle extension stops partway.
            // Example: idle 1 s and attack 2 s give at most lerp 0.5, half way between min and
            // max. Mathf.Lerp clamps t to 0..1.
            var lerp = this.currentTime/this.TimeAttackDuration;
            this.CurrentLengthScale = Mathf.Lerp(this.LengthScaleMin, this.LengthScaleMax, lerp);
            this.CurrentOffsetX = Mathf.Lerp(this.OffsetXMin, this.OffsetXMax, lerp);
            this.CurrentWaveCoefficient = Mathf.Lerp(this.WaveCoefficientMin, this.WaveCoefficientMax, lerp);
        }
    }
}

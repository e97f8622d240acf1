/*
 * Skeleton that greets the player, throws its hat, then its head, and dies. Update keeps calling
 * GreetPlayer, which fires Greetings once when the player is within 30 units. FixedUpdate checks
 * the hat throw and then the head throw, each firing its animation trigger once. A thrown hat is
 * what enables the head throw, and the head throw leads to NoHeadToIdle and, one second later,
 * Dead. All these checks share playerDetector, which holds the result of the last radius scanned.
 */
using System.Collections;
using UnityEngine;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyHatSkeletonModel : EnemyModel
    {
        private float activityRadius = 15;
        [HideInInspector] public bool animationFinished = true;

        private bool canThrowHead;

        private float greetingsRadius = 30;
        private bool detected;

        [Header("Skeleton Weapons")] [Space(10)] public GameObject HatGameObject;
        private bool hasHat = true;
        private bool hasHead = true;
        private float hatThrowDistance = 13f;
        public GameObject HeadGameObject;
        private float headThrowDistance = 12f;
        private Animator skeletonAnimator;
        public Sprite DeadStateSprite;

        public void GreetPlayer()
        {
            DetectPlayer(greetingsRadius);
            if (playerDetector && !detected)
            {
                skeletonAnimator.SetTrigger("Greetings");
                detected = true;
            }
        }

        public void StartActivity()
        {
            // Reads playerDetector as the last scan left it, which may be the hat or head radius
            // rather than the greeting one.
            if (playerDetector && detected && hasHead) CanMove = true;
        }

        public void ThrowHat()
        {
            var thrownHat =
                Instantiate(HatGameObject, transform.position, Quaternion.identity);
            var rb = thrownHat.GetComponent<Rigidbody2D>();
            // With zero starting velocity, the velocity becomes (-15, 10), and then an impulse of
            // (-10, 1) is added; the throw always goes toward negative x.
            rb.velocity = new Vector2(-1.5f + rb.velocity.x, 1f)*10;
            rb.AddForce(new Vector2(0.0f, 1.0f) + -Vector2.right*10, ForceMode2D.Impulse);
            // Only after the hat is out does ThrowHeadAnimation accept a head throw.
            canThrowHead = true;
        }

        public void ThrowHatAnimation()
        {
            DetectPlayer(hatThrowDistance);
            if (playerDetector && hasHat)
            {
                // Passes when the player is no more than 13 units to the left or anywhere to the
                // right; at x 20, a player at 8 gives 21 and passes, while a player at 6 gives 19
                // and fails.
                float playerAquisitionGfxDistance = playerDetector.transform.position.x + hatThrowDistance;
                if (playerAquisitionGfxDistance >= transform.position.x)
                {
                    skeletonAnimator.SetTrigger("ThrowHat");
                    // Cleared here so the trigger fires only once, whenever ThrowHat itself runs.
                    hasHat = false;
                }
            }
        }

        public void ThrowHead()
        {
            var thrownHead =
                Instantiate(HeadGameObject, transform.position, Quaternion.identity);
            var rb = thrownHead.GetComponent<Rigidbody2D>();
            rb.velocity = new Vector2(-1.5f + rb.velocity.x, 1f)*10;
            rb.AddForce(new Vector2(0.0f, 1.0f) + -Vector2.right*10, ForceMode2D.Impulse);
            skeletonAnimator.SetTrigger("NoHeadToIdle");
            StartCoroutine(DeadDelay());
        }

        public void ThrowHeadAnimation()
        {
            DetectPlayer(headThrowDistance);
            if (playerDetector && hasHead && canThrowHead)
            {
                float playerAquisitionGfxDistance = playerDetector.transform.position.x + headThrowDistance;
                if (playerAquisitionGfxDistance >= transform.position.x)
                {
                    skeletonAnimator.SetTrigger("ThrowHead");
                    hasHead = false;
                }
            }
        }

        private IEnumerator DeadDelay()
        {
            yield return new WaitForSeconds(1.0f);
            skeletonAnimator.SetTrigger("Dead");
        }

        public void IgnoreCollisionByDead()
        {
            // Physics stops moving the body and its collider becomes a trigger, so other bodies
            // pass through it.
            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Collider2D>().isTrigger = true;
        }

        protected override void Start()
        {
            base.Start();
            CanMove = false;
            skeletonAnimator = GetComponent<Animator>();
        }

        protected override void Update()
        {
            // Forced every frame before base.Update, so a headless skeleton stays still even after
            // StartActivity has enabled movement.
            if (!hasHead)
            {
                CanMove = false;
            }
            base.Update();

            GreetPlayer();
        }

        private void FixedUpdate()
        {
            ThrowHatAnimation();
            ThrowHeadAnimation();
        }
    }
}

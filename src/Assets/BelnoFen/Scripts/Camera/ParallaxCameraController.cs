using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Camera
{
    /// <summary>
    /// The camera that draws the level's far background: it follows the main camera's moves scaled by
    /// ParallaxFactor (0 = stays still, 1 = moves with the main camera), so the background scrolls slower.
    /// </summary>
    public class ParallaxCameraController : SceneSingleton<ParallaxCameraController>
    {
        public UnityEngine.Camera ParallaxCamera;

        /// <summary>The camera followed; the main camera when not set.</summary>
        public Transform FollowedCamera;

        public Vector2 ParallaxFactor = new Vector2(0.5f, 0.5f);

        private Vector3 followedStartPosition;

        private Vector3 parallaxStartPosition;

        private bool isStarted;

        private void Start()
        {
            if (this.ParallaxCamera == null)
            {
                this.ParallaxCamera = this.GetComponent<UnityEngine.Camera>();
            }

            if (this.FollowedCamera == null && UnityEngine.Camera.main != null)
            {
                this.FollowedCamera = UnityEngine.Camera.main.transform;
            }

            if (this.ParallaxCamera == null || this.FollowedCamera == null)
            {
                return;
            }

            this.followedStartPosition = this.FollowedCamera.position;
            this.parallaxStartPosition = this.ParallaxCamera.transform.position;
            this.isStarted = true;
        }

        private void LateUpdate()
        {
            if (!this.isStarted || this.ParallaxCamera == null || this.FollowedCamera == null)
            {
                return;
            }

            var moved = this.FollowedCamera.position - this.followedStartPosition;
            this.ParallaxCamera.transform.position = new Vector3(
                this.parallaxStartPosition.x + (moved.x * this.ParallaxFactor.x),
                this.parallaxStartPosition.y + (moved.y * this.ParallaxFactor.y),
                this.parallaxStartPosition.z);
        }
    }
}

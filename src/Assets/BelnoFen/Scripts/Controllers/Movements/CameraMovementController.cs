/*
 * Drives a side-scrolling camera that follows Target and keeps both the camera and the target
 * inside the CameraBounds box. Start caches the components and bounds, then snaps to the target.
 * Update clamps the target to the bounds and kills the player at the bottom edge. LateUpdate then
 * moves the camera, so it tracks the position after that frame's movement and clamping.
 * CameraBounds must be assigned, and its bounds are read only once in Start.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements
{
    using UnityEngine.SceneManagement;

    [RequireComponent(typeof(UnityEngine.Camera))]
    public class CameraMovementController : SceneSingleton<CameraMovementController>
    {
        /// <summary>
        /// Only the y component is read. It is the per-second vertical gap below which the camera
        /// snaps to the target instead of easing.
        /// </summary>
        public static readonly Vector2 MinimalCameraMovement = new Vector2(1f, 1f);

        const bool IsRoundCameraCoordinatesToPixelPerfect = false;

        public UnityEngine.Camera Camera => this.camera;

        public BoxCollider2D CameraBounds;

        public float CameraSpeed = 1f;

        public Transform Target;

        public bool IsFollowing { get; set; }

        private UnityEngine.Camera camera;

        private Transform cachedTransform;

        private Vector3 min, max;

        private float cameraHalfWidth;

        /// <summary>
        /// Kept up to date even while IsFollowing is false, so turning following back on jumps
        /// straight to the tracked position.
        /// </summary>
        private Vector3 lastUnroundedPosition;

        private float pixelPerUnitScale;

        public void CameraFocusOnPlayer()
        {
            var targetPosition = this.Target.transform.position;

            // Offsets both axes by cameraHalfWidth: a target at (10, 5) puts the camera at about
            // (8.33, 3.33), keeping the current z. Setting lastUnroundedPosition as well makes the
            // next tracking step start from here.
            this.cachedTransform.position = this.lastUnroundedPosition =
                new Vector3(
                    targetPosition.x - cameraHalfWidth,
                    targetPosition.y - cameraHalfWidth,
                    this.cachedTransform.position.z);
        }

        public void CameraTracking()
        {
            var cameraX = this.lastUnroundedPosition.x;
            var cameraY = this.lastUnroundedPosition.y;
            // ReferenceEquals bypasses Unity's destroyed-object check. With no target, the last
            // position is kept and only re-clamped.
            if (!object.ReferenceEquals(this.Target, null))
            {
                cameraX = this.Target.position.x;

                if (Mathf.Abs(cameraY - this.Target.position.y) >
                    MinimalCameraMovement.y * Time.deltaTime)
                {
                    // Eases a fraction of the gap each frame: at 60 fps with CameraSpeed 1 that is
                    // about 1.7% of the vertical distance.
                    cameraY = Mathf.Lerp(
                        cameraY,
                        this.Target.position.y,
                        Time.deltaTime * this.CameraSpeed);
                }
                else
                {
                    cameraY = this.Target.position.y;
                }
            }

            // cameraHalfWidth is about 5/3, and the orthographic size 15 is half the view height,
            // so their product, 25, is half the view width. With bounds from x 0 to 100 the camera
            // centre stays between 25 and 75.
            cameraX = Mathf.Clamp(
                cameraX,
                this.min.x + cameraHalfWidth * Global.CamerasOrthographicSize,
                this.max.x - cameraHalfWidth * Global.CamerasOrthographicSize);
            cameraY = Mathf.Clamp(
                cameraY,
                this.min.y + Global.CamerasOrthographicSize,
                this.max.y - Global.CamerasOrthographicSize);

            this.lastUnroundedPosition = new Vector3(
                cameraX,
                cameraY,
                this.lastUnroundedPosition.z);

            if (this.IsFollowing)
            {
                this.cachedTransform.position = this.lastUnroundedPosition;
            }
        }

        void LateUpdate()
        {
            this.CameraTracking();
        }

        private void Start()
        {
            if (this.Target == null)
            {
                this.Target = GameObject.FindGameObjectWithTag("Player").transform;
            }

            this.camera = this.GetComponent<UnityEngine.Camera>();

            this.cachedTransform = this.transform;

            this.IsFollowing = true;
            this.cameraHalfWidth = 1.6666666f;
            this.max = this.CameraBounds.bounds.max;
            this.min = this.CameraBounds.bounds.min;
            this.CameraFocusOnPlayer();
        }
        
        void Update()
        {
            this.SetBorderForPlayer();
        }

        private void SetBorderForPlayer()
        {
            if (!this.Target) return;

            if (this.Target.position.x < this.min.x)
            {
                this.Target.position = new Vector3(this.min.x, this.Target.position.y);
            }

            // The right edge only holds the target outside speedrun sessions and before the exit
            // is triggered; in those cases the target can move past max.x.
            if (GameSessionModel.SpeedrunSession == null && !GameSessionModel.ExitTriggered)
            {
                if (this.Target.position.x > this.max.x)
                {
                    this.Target.position = new Vector3(this.max.x, this.Target.position.y);
                }
            }

            // Reaching the bottom edge kills the session's mount if there is one, otherwise the
            // player, which is not necessarily Target. This repeats every frame while it stays
            // below.
            if (this.Target.position.y <= min.y)
            {
                var playerObject = GameSessionModel.MountModel ?? GameSessionModel.PlayerModel;
                playerObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                playerObject.DataObject.IsDead = true;
            }
            if (this.Target.position.y >= max.y)
            {
                this.Target.position = new Vector3(this.Target.position.x, max.y);
            }
        }
    }
}

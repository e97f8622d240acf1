using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;

namespace Assets.BelnoFen.Scripts.Camera
{
    /// <summary>
    /// Gives the scene's camera that draws the GUI canvases: the one set in the scene, else the camera of this object.
    /// </summary>
    public class GUICameraSingletone : SceneSingleton<GUICameraSingletone>
    {
        public UnityEngine.Camera GUICamera;

        protected override void Awake()
        {
            base.Awake();
            if (this.GUICamera == null)
            {
                this.GUICamera = this.GetComponent<UnityEngine.Camera>();
            }
        }
    }
}

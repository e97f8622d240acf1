/*
 * Holds a parallax camera in a public field, on a component deriving from SceneSingleton of
 * itself.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;

namespace Assets.BelnoFen.Scripts.Camera
{
    public class ParallaxCameraController : SceneSingleton<ParallaxCameraController>
    {
        public UnityEngine.Camera ParallaxCamera;
    }
}

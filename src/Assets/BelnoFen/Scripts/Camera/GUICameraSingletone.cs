/*
 * Holds a camera for the GUI in a public field, on a component deriving from SceneSingleton of
 * itself.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;

namespace Assets.BelnoFen.Scripts.Camera
{
    public class GUICameraSingletone : SceneSingleton<GUICameraSingletone>
    {
        public UnityEngine.Camera GUICamera;
    }
}

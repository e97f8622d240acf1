// Stand-in for UnityEngine.Camera, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds its view values; Camera.main is the first enabled camera of the scene tagged MainCamera. Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const string MainCameraTag = "MainCamera";

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag(MainCameraTag)); }
        }
    }
}

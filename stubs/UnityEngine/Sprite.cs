// Stand-in for UnityEngine.Sprite, written for this project (Dinocide scripts on .NET); not Unity's code.
// Art is engine data: a sprite here is a blank placeholder with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

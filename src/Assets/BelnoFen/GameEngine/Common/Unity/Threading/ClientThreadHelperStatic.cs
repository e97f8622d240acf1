/*
 * A ClientThreadHelper that claims ClientThreading.Static instead of Current, and releases it on
 * destroy only if it still holds it.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    public class ClientThreadHelperStatic : ClientThreadHelper
    {
        protected override void Awake()
        {
            ClientThreading.Static = this;
        }

        protected override void OnDestroy()
        {
            if (ReferenceEquals(ClientThreading.Static, this))
            {
                ClientThreading.Static = null;
            }
        }
    }
}

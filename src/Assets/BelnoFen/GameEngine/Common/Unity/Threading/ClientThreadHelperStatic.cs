namespace Assets.BelnoFen.GameEngine.Common.Unity.Threading
{
    /// <summary>
    /// The thread helper for the work of static (scene independent) code: registers itself as
    /// <see cref="ClientThreading.Static" />.
    /// </summary>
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

/*
 * Ranks log severities from Trace (0) up to Error (8), numbered in declaration order.
 */
namespace Assets.BelnoFen.GameEngine.Common.Logging
{
    public enum LogSeverity
    {
        Trace,
        Debug,
        Dev,
        Info,
        Normal,
        Success,
        Important,
        Warning,
        Error
    }
}

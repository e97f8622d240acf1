namespace Assets.BelnoFen.GameEngine.Common.Extensions
{
    using System.Diagnostics;
    using System.Text;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides extensions for StringBuilder.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Inserts string to the start of builder content,
        /// so appended content will be added to the end of the provided pre-pend string.
        /// </summary>
        /// <param name="sb">The StringBuilder instance to apply the method on.</param>
        /// <param name="s">The string to pre-pend.</param>
        [PublicAPI]
        [DebuggerStepThrough]
        public static void Prepend([NotNull] this StringBuilder sb, string s)
        {
            // Each call shifts all existing characters, so the cost grows with the builder's
            // length. Calling Prepend("a") and then Prepend("b") gives "ba…".
            sb.Insert(0, s);
        }
    }
}

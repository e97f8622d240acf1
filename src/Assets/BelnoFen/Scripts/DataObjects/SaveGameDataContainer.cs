/*
 * Keeps save-game progress as static state shared by the whole process: completed level ids, the
 * current node id, a gem count, and per-name mount and weapon counts.
 */
namespace Assets.BelnoFen.Scripts.DataObjects
{
    using System;
    using System.Collections.Generic;

    public static class SaveGameDataContainer
    {
        private static int gems;

        public static event Action<int> GemsCountChanged;

        public static List<int> CompletedLevels = new List<int>();

        public static int CurrentNodeId = 101;

        public static Dictionary<string, int> Mounts = new Dictionary<string, int>();

        public static Dictionary<string, int> Weapons = new Dictionary<string, int>();

        public static int Gems
        {
            get
            {
                return gems;
            }
            set
            {
                // Assigning the current value does nothing, so listeners hear only real changes;
                // setting 5 when it is already 5 raises no event.
                if (gems == value)
                {
                    return;
                }

                gems = value;

                if (GemsCountChanged != null)
                {
                    GemsCountChanged(gems);
                }
            }
        }

        /// <summary>
        /// Replaces the collections rather than clearing them, so lists held elsewhere keep their
        /// old items; the node id returns to the same 101 its initializer uses.
        /// </summary>
        public static void Reset()
        {
            CurrentNodeId = 101;
            CompletedLevels = new List<int>();
            Gems = 0;
            Mounts = new Dictionary<string, int>();
            Weapons = new Dictionary<string, int>();
        }
    }
}

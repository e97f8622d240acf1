// ReSharper disable CheckNamespace
namespace Assets.BelnoFen.Scripts.DataObjects.SaveGameStructures
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Type used for saving base items in save file
    /// </summary>
    [System.Serializable]
    public class CampSavedObject
    {
        public string Name;

        public int Qty;

        /// <summary>
        /// One stored item as a name with its quantity. [Serializable] lets both public fields be
        /// written to the save file.
        /// </summary>
        public CampSavedObject(string name, int qty)
        {
            Name = name;
            Qty = qty;
        }
    }
}

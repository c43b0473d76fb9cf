using System.Data;

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// Represents one item of a feature's data.
    /// </summary>
    public class FeatureItemData
    {
        /// <summary>
        /// AmpDimLedDataHandler stores each item under this name in FeatureData.ItemData.
        /// </summary>
        public string ItemName { get; set; }

        public DataTable FeatureData { get; set; }
    }
}

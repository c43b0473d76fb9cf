/*
 * Carries a feature's id, extension and version with one table per named item, the form that save
 * and load move through XML.
 */
using System.Collections.Generic;

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// Represents the data of a feature, one item a table.
    /// </summary>
    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            FeatureId = featureId;
            FeatureIdExtension = featureIdExtension;
            FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }

        public int? FeatureIdExtension { get; }

        public int FeatureVersion { get; }

        /// <summary>
        /// The keys are item names, and a duplicate key makes Add throw.
        /// </summary>
        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }
}

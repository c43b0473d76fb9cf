using FeatureGenerics.ViewModel;

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// A data handler whose feature data can be saved to and loaded from a file.
    /// </summary>
    public interface IFileDataHandler
    {
        bool IsDataValidForSaving();

        FeatureData GetFeatureData(bool allowSaving);

        /// <summary>
        /// The LED handler returns null, after an error message, when the Values item is absent.
        /// </summary>
        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);
    }
}

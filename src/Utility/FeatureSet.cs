/*
 * Names one feature id per instance, AmpDim or AmpDimLed. Both share the same fixed item names,
 * which key the data tables.
 */
namespace Utility
{
    /// <summary>
    /// Represents a feature's id and the names of its data items.
    /// </summary>
    public sealed class FeatureSet
    {
        /// <summary>
        /// The private constructor limits the instances to these two fields.
        /// </summary>
        public static readonly FeatureSet AmpDim = new FeatureSet("AmpDim");

        public static readonly FeatureSet AmpDimLed = new FeatureSet("AmpDimLed");

        private FeatureSet(string featureId)
        {
            FeatureId = featureId;
        }

        public string FeatureId { get; }

        public string Values => "Values";

        public string Enabled => "Enabled";

        public string StartVoltage => "StartVoltage";

        public string StopVoltage => "StopVoltage";

        public string StartLevel => "StartLevel";

        public string StopLevel => "StopLevel";
    }
}

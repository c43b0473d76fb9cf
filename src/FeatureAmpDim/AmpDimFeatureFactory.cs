using System;
using CommLayer;
using FeatureGenerics.DataHandler;
using Utility;

namespace FeatureAmpDim
{
    /// <summary>
    /// Starts the AmpDim feature for a driver family: its model, data handler and script.
    /// </summary>
    public static class AmpDimFeatureFactory
    {
        private const string ReadableName = "Amplitude Dimming";

        /// <summary>
        /// Creates the feature's data handler for the driver family (v91, gens or genx).
        /// </summary>
        public static FeatureDataHandlerBase Create(string family, ICommunicationManager commManager)
        {
            // The match is exact and case-sensitive. A null family also reaches the default and
            // throws.
            switch (family)
            {
                // Only v91 uses the AmpDimLed feature id and leaves HasEnabled unset on its model.
                case "v91":
                    return new AmpDimLedDataHandler(new AmpDimViewModel(FeatureSet.AmpDimLed.FeatureId, ReadableName))
                    {
                        Script = new AmpDimFeature(commManager)
                    };
                case "gens":
                    // gens and genx share this handler and the switched model. Only the script
                    // differs.
                    return new AmpDimDataHandler(NewSwitchedModel()) { Script = new GensAmpDimFeature(commManager) };
                case "genx":
                    return new AmpDimDataHandler(NewSwitchedModel()) { Script = new GenXPhoenixAmpDimFeature(commManager) };
                default:
                    throw new ArgumentException("Unknown driver family: " + family, nameof(family));
            }
        }

        /// <summary>
        /// Creates the model of the AmpDim feature, which has an enable switch.
        /// </summary>
        private static AmpDimViewModel NewSwitchedModel()
        {
            return new AmpDimViewModel(FeatureSet.AmpDim.FeatureId, ReadableName) { HasEnabled = true };
        }
    }
}

/*
 * Groups the four AmpDim values, each an IntParameter with its own range, and registers them as
 * held parameters so that checks which walk Parameters reach them.
 */
using FeatureGenerics.ViewModel;

namespace FeatureAmpDim
{
    public sealed class AmpDimValuesParameter : Parameter
    {
        public AmpDimValuesParameter()
        {
            // ViewModelUtility.GetCombinedStatus flattens Parameters, so only parameters added
            // here count towards this group's combined status and message.
            Parameters.AddRange(new Parameter[] { StartVoltage, StopVoltage, StartLevel, StopLevel });
        }

        public IntParameter StartVoltage { get; } = new IntParameter(0, 65535);

        public IntParameter StopVoltage { get; } = new IntParameter(0, 65535);

        public IntParameter StartLevel { get; } = new IntParameter(0, 100);

        public IntParameter StopLevel { get; } = new IntParameter(0, 100);
    }
}

namespace FeatureAmpDim
{
    /// <summary>
    /// The texts of the AmpDim feature.
    /// </summary>
    public static class FeatureAmpDimStrings
    {
        public const string AmpDimValidator_StopVoltageIsLargerThenStartVoltage = "The stop voltage must be below the start voltage.";
        public const string AmpDimValidator_InvalidStopLevel = "The stop level must not be above the start level.";
    }
}

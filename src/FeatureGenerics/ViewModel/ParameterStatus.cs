namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// The status of a parameter, from best to worst.
    /// </summary>
    public enum ParameterStatus
    {
        OK,
        Warning,
        Error
    }
}

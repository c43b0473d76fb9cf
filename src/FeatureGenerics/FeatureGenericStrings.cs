/*
 * Holds the framework's error texts as composite format strings, whose numbered placeholders are
 * filled in by the code that formats them.
 */
namespace FeatureGenerics
{
    /// <summary>
    /// The texts of the feature framework.
    /// </summary>
    public static class FeatureGenericStrings
    {
        /// <summary>
        /// {0} takes the value's name and {1} the range it must lie within.
        /// </summary>
        public const string Script_FeatureValueNotWithinRange = "The value of {0} is not within {1}.";
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is invalid and can't be saved.";
        public const string DataHandler_Error_WhileLoadingFeatureValues = "The values of feature {0} could not be loaded.";
        public const string Validator_ViewModelIsNull = "No view model was provided.";
        public const string Validator_IncorrectModelProvided = "The model provided is not a {0}.";
        /// <summary>
        /// {0} takes the value and {1} and {2} the two bounds, which appear joined by " - ".
        /// </summary>
        public const string ViewModel_ValueNotWithinRange = "The value {0} is not within {1} - {2}.";
    }
}

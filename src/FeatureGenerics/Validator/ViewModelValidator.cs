using FeatureGenerics.ViewModel;

namespace FeatureGenerics.Validator
{
    /// <summary>
    /// The delegates that validate and correct a view model.
    /// </summary>
    public static class ViewModelValidator
    {
        public delegate void ValidateModel(FeatureViewModel model);

        public delegate void CorrectModel(FeatureViewModel model);
    }
}

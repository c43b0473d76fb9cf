/*
 * Holds the AmpDim feature's view-model state: a single "Values" parameter in the inherited
 * Parameters dictionary, plus an integer MinvaluesDistance kept outside that dictionary. Both
 * constructors point the validate and correct delegates at AmpDimValidator and build the
 * dictionary. Clone runs the private copy constructor, while Copy, equality and ExtendedEquals
 * each handle MinvaluesDistance alongside the inherited parameter handling.
 */
using System;
using System.Collections.Generic;
using FeatureGenerics.ViewModel;

namespace FeatureAmpDim
{
    public partial class AmpDimViewModelData : FeatureViewModel
    {
        /// <summary>
        /// The lookup and cast are unchecked, so this throws if InitializeParameterDictionary has
        /// not run or the entry was replaced by another Parameter type.
        /// </summary>
        public AmpDimValuesParameter Values { get { return (AmpDimValuesParameter)Parameters["Values"]; } }
        #region Constructors

        public AmpDimViewModelData(String featureId, String readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            ValidateModelDelegate = new FeatureGenerics.Validator.ViewModelValidator.ValidateModel(AmpDimValidator.ValidateAmpDimModel);
            _enabled = true;
            // New models start enabled with a distance of 1, whereas the copy constructor takes
            // the distance from its source.
            MinvaluesDistance = 1;
            InitializeParameterDictionary();
            CorrectModelDelegate = new FeatureGenerics.Validator.ViewModelValidator.CorrectModel(AmpDimValidator.NormalizeAmpDimModel);
        }

        /// <summary>
        /// Used by Clone; the dictionary is built before base.Copy so the Values property resolves
        /// on the finished copy.
        /// </summary>
        private AmpDimViewModelData(AmpDimViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            ValidateModelDelegate = new FeatureGenerics.Validator.ViewModelValidator.ValidateModel(AmpDimValidator.ValidateAmpDimModel);
            InitializeParameterDictionary();
            base.Copy(model);
            MinvaluesDistance = model.MinvaluesDistance;
            CorrectModelDelegate = new FeatureGenerics.Validator.ViewModelValidator.CorrectModel(AmpDimValidator.NormalizeAmpDimModel);
        }

        #endregion

        #region Clone/Copy/Equals

        public override object Clone()
        {
            return new AmpDimViewModelData(this);
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            AmpDimViewModelData viewModel = other as AmpDimViewModelData;
            if (viewModel == null) { return false; }
            return EqualsWithParams(other, compareEnable, compareConfiguration);
        }

        public override void Copy(FeatureViewModel model)
        {
            AmpDimViewModelData viewModel = model as AmpDimViewModelData;
            // Null or any other FeatureViewModel type throws, so only AmpDim models can be copied
            // in; the distance is set before the inherited state is copied.
            if (viewModel == null) { throw new ArgumentException("model"); }
            MinvaluesDistance = viewModel.MinvaluesDistance;
            base.Copy(model);
        }

        #endregion

        #region Feature-specific methods

        public override bool ExtendedEquals(FeatureViewModel other)
        {
            AmpDimViewModelData viewModel = other as AmpDimViewModelData;
            if (viewModel == null) { return false; }
            // Compares only the distance, the one field this class keeps outside Parameters.
            return MinvaluesDistance == viewModel.MinvaluesDistance;
        }

        public int MinvaluesDistance { get; set; }

        #endregion

        #region Auto-generated Dictionaries and Methods. Do not modify

        public sealed override void InitializeParameterDictionary()
        {
            // Replaces the whole dictionary, dropping any earlier parameter objects; "Values" is
            // its single key.
            Parameters = new Dictionary<String, Parameter>()
            {
                { "Values", new AmpDimValuesParameter() },
            };
        }

        #endregion
    }
}

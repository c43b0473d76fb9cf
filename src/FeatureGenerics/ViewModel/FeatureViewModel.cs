/*
 * Holds a feature's enabled state and a tree of parameters, which each method walks through
 * Flatten with every parent before its children. Validate marks each integer value against its
 * inclusive range, then runs the model's validator delegate. Correct runs only the corrector
 * delegate. Copy and the equality checks pair parameters by their position in that flattened
 * order, so both models need the same layout. After SubscribeEvents, every value change runs
 * Validate and then raises ViewModelChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureGenerics.Validator;

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// Represents the base of the view model of a feature.
    /// </summary>
    public abstract class FeatureViewModel
    {
        /// <summary>
        /// Copy writes this field directly, and the FeatureEnabled setter neither validates nor
        /// raises an event.
        /// </summary>
        protected bool _enabled;

        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        /// <summary>
        /// Occurs when a value of the model has changed.
        /// </summary>
        public event EventHandler<bool> ViewModelChanged;

        #region Properties

        public string FeatureId { get; }

        public string ReadableName { get; }

        public int FeatureVersion { get; }

        public int? FeatureIdExtension { get; }

        public bool FeatureEnabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the driver's feature has an enable switch.
        /// </summary>
        public bool HasEnabled { get; set; }

        /// <summary>
        /// This must be set before any method that walks the parameters, or Flatten gets a null
        /// reference.
        /// </summary>
        public Dictionary<string, Parameter> Parameters { get; protected set; }

        public ViewModelValidator.ValidateModel ValidateModelDelegate { get; set; }

        public ViewModelValidator.CorrectModel CorrectModelDelegate { get; set; }

        /// <summary>
        /// Gets whether every value is within its range.
        /// </summary>
        public bool IsValid
        {
            // An empty model counts as valid. The statuses set by the validator delegate are
            // ignored here.
            get { return IntParameters().All(InRange); }
        }

        #endregion

        #region Methods

        public abstract void InitializeParameterDictionary();

        public abstract object Clone();

        /// <summary>
        /// Checks every value against its range, then runs the model's validator.
        /// </summary>
        public void Validate()
        {
            foreach (Parameter parameter in AllParameters())
            {
                IntParameter value = parameter as IntParameter;
                // Parameters that aren't integers always get OK and an empty message, which clears
                // an earlier error. For example, value 7 with range 0 to 5 gets Error and a
                // message built from 7, 0 and 5.
                bool inRange = value == null || InRange(value);
                parameter.Status = inRange ? ParameterStatus.OK : ParameterStatus.Error;
                parameter.StatusMessage = inRange ? string.Empty
                    : string.Format(FeatureGenericStrings.ViewModel_ValueNotWithinRange, value.Value, value.Min, value.Max);
            }
            // The delegate runs even when a range check failed, and it can overwrite the statuses
            // set above.
            ValidateModelDelegate?.Invoke(this);
        }

        /// <summary>
        /// Runs the model's corrector.
        /// </summary>
        public void Correct()
        {
            CorrectModelDelegate?.Invoke(this);
        }

        /// <summary>
        /// Takes the enabled state and each parameter's value and status from the model.
        /// </summary>
        public virtual void Copy(FeatureViewModel model)
        {
            _enabled = model.FeatureEnabled;
            HasEnabled = model.HasEnabled;
            // Zip stops at the shorter list, so extra parameters on either side are left
            // untouched.
            foreach (var pair in AllParameters().Zip(model.AllParameters(), (target, source) => new { target, source }))
            {
                if (pair.target is IntParameter target)
                {
                    // The cast throws if the source parameter at the same position isn't an
                    // IntParameter. A changed value raises ValueChanged, so with events
                    // subscribed, Validate runs partway through the copy.
                    target.Value = ((IntParameter)pair.source).Value;
                }
                pair.target.Status = pair.source.Status;
                pair.target.StatusMessage = pair.source.StatusMessage;
            }
        }

        public bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            if (compareEnable && FeatureEnabled != other.FeatureEnabled)
            {
                return false;
            }
            // Values are compared by position; for example, [10, 20] against [10, 21] is unequal.
            // ExtendedEquals lets a subclass add checks and returns true by default.
            return !compareConfiguration
                || (IntParameters().Select(p => p.Value).SequenceEqual(other.IntParameters().Select(p => p.Value)) && ExtendedEquals(other));
        }

        public virtual bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return EqualsWithParams(other, compareEnable, compareConfiguration);
        }

        public virtual bool ExtendedEquals(FeatureViewModel other)
        {
            return true;
        }

        /// <summary>
        /// Re-validates the model and raises <see cref="ViewModelChanged"/> on each change of a value.
        /// </summary>
        public void SubscribeEvents()
        {
            // Calling this twice adds the handler twice, so each change would validate twice.
            foreach (IntParameter value in IntParameters())
            {
                value.ValueChanged += HandleValueChanged;
            }
        }

        public void UnsubscribeEvents()
        {
            foreach (IntParameter value in IntParameters())
            {
                value.ValueChanged -= HandleValueChanged;
            }
        }

        public void InvokeViewModelChanged(bool changed)
        {
            ViewModelChanged?.Invoke(this, changed);
        }

        private void HandleValueChanged(object sender, EventArgs e)
        {
            // Validation comes first, so listeners see fresh statuses.
            Validate();
            InvokeViewModelChanged(true);
        }

        private IEnumerable<Parameter> AllParameters()
        {
            return ViewModelUtility.Flatten(Parameters.Values);
        }

        private IEnumerable<IntParameter> IntParameters()
        {
            return AllParameters().OfType<IntParameter>();
        }

        private static bool InRange(IntParameter value)
        {
            return value.Value >= value.Min && value.Value <= value.Max;
        }

        #endregion
    }
}

/*
 * Checks and repairs the ordering of two value pairs in the AmpDim view model. ValidateAmpDimModel
 * only marks both parameters of a pair with a warning when the pair is out of order.
 * NormalizeAmpDimModel moves one value of each pair so that the order holds. Both methods throw
 * ArgumentException for a null model or one that is not AmpDimViewModelData. For an invalid model,
 * both skip the pair checks and take the section status from the combined status of all
 * parameters.
 */
using System;
using System.Linq;
using FeatureAmpDim;
using FeatureGenerics;
using FeatureGenerics.ViewModel;
using Utility;

/// <summary>
/// Represents the implementation of the AmpDim validator
/// </summary>
internal static class AmpDimValidator
{
    /// <summary>
    /// Validates the specified view model.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    internal static void ValidateAmpDimModel(FeatureViewModel viewModel)
    {
        string parametersStatusMessage;
        if (viewModel == null)
        {
            throw new ArgumentException(FeatureGenericStrings.Validator_ViewModelIsNull);
        }
        AmpDimViewModelData model = viewModel as AmpDimViewModelData;

        if (model == null)
        {
            // Wrong model was provided
            throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided,
                                                      Constants.stAmpDimModel));
        }

        // The pair checks run only for a valid model.
        if (model.IsValid)
        {
            /*
             * The stop voltage should be smaller than the start voltage
             */
            if((model.Values.StopVoltage.Value + model.MinvaluesDistance) > (model.Values.StartVoltage.Value ))
            {
                // Start voltage must be at least MinvaluesDistance above stop voltage; for
                // example, stop 10, distance 2 and start 11 give 12 > 11, so both get a warning,
                // while start 12 passes.
                model.Values.StartVoltage.Status = ParameterStatus.Warning;
                model.Values.StopVoltage.Status = ParameterStatus.Warning;
                model.Values.StopVoltage.StatusMessage =
                    FeatureAmpDimStrings.AmpDimValidator_StopVoltageIsLargerThenStartVoltage;
                model.Values.StartVoltage.StatusMessage = model.Values.StopVoltage.StatusMessage;
            }
            // Equal levels pass, and unlike the voltages no minimum gap is required.
            if (model.Values.StopLevel.Value > model.Values.StartLevel.Value)
            {
                
                model.Values.StopLevel.Status = ParameterStatus.Warning;
                model.Values.StopLevel.StatusMessage = FeatureAmpDimStrings.AmpDimValidator_InvalidStopLevel;
                model.Values.StartLevel.Status = ParameterStatus.Warning;
                model.Values.StartLevel.StatusMessage = model.Values.StopLevel.StatusMessage;
            }
            // The section status is set to OK even when pair warnings were set above; those
            // warnings stay on the individual parameters only.
            model.Values.Status = ParameterStatus.OK;
            model.Values.StatusMessage = string.Empty;
        }
        else
        {
            // The combined status and its message come from all parameters of the model.
            model.Values.Status = ViewModelUtility.GetCombinedStatus(
                model.Parameters.Values.ToList(), out parametersStatusMessage);
            model.Values.StatusMessage = parametersStatusMessage;
        }

    }

    /// <summary>
    /// Corrects the specified view model.
    /// </summary>
    /// <param name="viewModel">The view model.</param>
    internal static void NormalizeAmpDimModel(FeatureViewModel viewModel)
    {
        string parametersStatusMessage;

        if (viewModel == null)
        {
            throw new ArgumentException(FeatureGenericStrings.Validator_ViewModelIsNull);
        }
        AmpDimViewModelData model = viewModel as AmpDimViewModelData;

        if (model == null)
        {
            // Wrong model was provided
            throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided,
                                                      Constants.stAmpDimModel));
        }

        if (model.IsValid)
        {
            /*
             * The stop voltage should be smaller than the start voltage
             */
            if ((model.Values.StopVoltage.Value + model.MinvaluesDistance) > (model.Values.StartVoltage.Value))
            {
                // diff is the shortfall from the required gap; stop 10, distance 2 and start 11
                // give diff 1.
                int diff = model.Values.StopVoltage.Value + model.MinvaluesDistance- model.Values.StartVoltage.Value;
                // Stop voltage is normally lowered by diff (10 to 9, so 9 + 2 equals start 11),
                // but if that would drop it below StopVoltage.Min, start voltage is raised by diff
                // instead (11 to 12).
                if (model.Values.StopVoltage.Value - diff < model.Values.StopVoltage.Min)
                {
                    model.Values.StartVoltage.Value = model.Values.StartVoltage.Value + diff;
                }
                else
                {   
                    model.Values.StopVoltage.Value = model.Values.StopVoltage.Value - diff;
                }
                model.Values.StopVoltage.Status = ParameterStatus.OK;
                model.Values.StartVoltage.Status = ParameterStatus.OK;
            }
            if (model.Values.StopLevel.Value > model.Values.StartLevel.Value)
            {
                // For example, stop level 8 and start level 5 give diff 3.
                int diff = model.Values.StopLevel.Value - model.Values.StartLevel.Value;

                // Stop level is normally lowered to equal start level (8 to 5); if 5 is below
                // StopLevel.Min, start level is raised to 8 instead.
                if (model.Values.StopLevel.Value - diff < model.Values.StopLevel.Min)
                {
                    model.Values.StartLevel.Value = model.Values.StartLevel.Value + diff;
                }
                else
                {
                    model.Values.StopLevel.Value = model.Values.StopLevel.Value - diff;    
                }
                // After the shift both levels are marked OK.
                model.Values.StopLevel.Status = ParameterStatus.OK;

                model.Values.StartLevel.Status = ParameterStatus.OK;
            }
            // All parameters are valid
            model.Values.Status = ParameterStatus.OK;
            model.Values.StatusMessage = string.Empty;
        }
        else
        {
            // Gets the status of the complete model-section by evaluating all model-parameters
            model.Values.Status = ViewModelUtility.GetCombinedStatus(
                model.Parameters.Values.ToList(), out parametersStatusMessage);
            model.Values.StatusMessage = parametersStatusMessage;
        }

        
    }
}

/*
 * Moves four dimming values (stop and start voltage, stop and start level) between the view model,
 * a one-row DataTable kept in FeatureData, and the AmpDim feature script. GetFeatureData builds
 * that table from Model through CreateFeatureTable. SetFeatureData reads such a table into a clone
 * of Model through PrepareData and then validates the clone. ReadConfiguration and
 * WriteConfiguration pass script calls to the base ExecuteReadWriteFunction, and data the script
 * reports for the Values item is copied into TempModel through the same PrepareData. The column
 * names that CreateFeatureTable writes are the ones AreMandatoryFieldsAvailable requires, so both
 * must change together.
 */
using System;
using System.Data;
using FeatureAmpDim;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using Utility;

/// <summary>
/// Represents the data handler of the AmpDim feature
/// responisble for data exchange between model and feature components
/// </summary>
internal class AmpDimLedDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    public AmpDimLedDataHandler(AmpDimViewModel model) : base(model, FeatureSet.AmpDimLed)
    {

    }
    
    /// <summary>
    /// Gets the model.
    /// </summary>
    private AmpDimViewModelData Model
    {
        get { return (AmpDimViewModelData) base.Model; }
    }

    /// <summary>
    /// Gets the temp model.
    /// </summary>
    private AmpDimViewModelData TempModel
    {
        get { return (AmpDimViewModelData) base.TempModel; }
    }

    #region Methods

    /// <summary>
    /// Determines whether [is data valid for saving].
    /// </summary>
    /// <returns>
    ///     <c>true</c> if [is data valid for saving]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsDataValidForSaving()
    {
        return base.Model.IsValid;
    }

    /// <summary>
    /// Gets the feature data.
    /// </summary>
    /// <param name="allowSaving"></param>
    /// <returns></returns>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        // An invalid model is reported and gives a FeatureData with no item data, so no table is
        // built from invalid values.
        if (!Model.IsValid)
        {
            string message = String.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid,
                                           base.FeatureId);

            InvokeErrorMessage(message);

            return new FeatureData(FeatureId, base.Model.FeatureIdExtension, base.Model.FeatureVersion);
        }

        // When saving is not allowed, the result is the same empty FeatureData, carrying only id,
        // extension and version.
        if (allowSaving)
        {
            FeatureData data = new FeatureData(FeatureId, base.Model.FeatureIdExtension, base.Model.FeatureVersion);
            
            FeatureItemData itemData = new FeatureItemData
                {FeatureData = CreateFeatureTable()};
            // The item name is the ItemData key that SetFeatureData looks up when loading, so the
            // two must stay equal.
            itemData.ItemName = FeatureSet.AmpDimLed.Values;

            data.ItemData.Add(itemData.ItemName, itemData);
            /* 
             * All the data of the feature are put into the FeatureData as 1 table for the feature 
             */
            return data;
        }
        return new FeatureData(FeatureId, base.Model.FeatureIdExtension, base.Model.FeatureVersion);

    }
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // Without the Values item the method reports an error and returns null rather than a
        // model, so callers must handle null.
        if (!data.ItemData.ContainsKey(FeatureSet.AmpDimLed.Values))
        {
            string message = String.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues,
                                                       base.FeatureId);

            InvokeErrorMessage(message);

            return null;
        }
        // Loaded values go into the clone, not into Model, and the clone is what the caller
        // receives.
        AmpDimViewModelData clonedViewModelData = (AmpDimViewModelData)Model.Clone();

        // If configuration loading is not allowed, the clone is validated and returned without any
        // values taken from the data.
        if (allowLoadingConfiguration)
        {
            
            FeatureItemData itemData = data.ItemData[FeatureSet.AmpDimLed.Values];

            if (itemData != null && itemData.FeatureData != null)
            {
                // An empty table leaves the clone's values as they were.
                if (itemData.FeatureData.Rows.Count > 0)
                {
                    PrepareData(itemData.FeatureData, clonedViewModelData);
                }
            }
        }
        // Validation runs whether or not any values were loaded.
        clonedViewModelData.Validate();
        return clonedViewModelData;
    }
    /// <summary>
    /// Reads the configuration.
    /// </summary>
    public override void ReadConfiguration()
    {
        AmpDimFeature ampdimScript = (AmpDimFeature)base.Script;
        // The lambda runs inside ExecuteReadWriteFunction, which receives the Values item name
        // together with it.
        base.ExecuteReadWriteFunction(() => ampdimScript.ReadValues(ReadNode), FeatureSet.AmpDimLed.Values);
    }

    /// <summary>
    /// Writes the configuration.
    /// </summary>
    public override void WriteConfiguration()
    {
        // The four values are copied into locals, so the lambda writes the values Model holds at
        // this call.
        int startVoltage = Model.Values.StartVoltage.Value;
        int stopVoltage = Model.Values.StopVoltage.Value;
        int startLevel = Model.Values.StartLevel.Value;
        int stopLevel = Model.Values.StopLevel.Value;
        AmpDimFeature ampdimScript = (AmpDimFeature)base.Script;
        // The argument order follows WriteNetworkNode in AmpDimScriptBase: start voltage, stop
        // voltage, start level, stop level, then the node.
        base.ExecuteReadWriteFunction(() => ampdimScript.WriteNetworkNode(
            startVoltage,
            stopVoltage,
            startLevel,
            stopLevel,WriteNode),
            FeatureSet.AmpDimLed.Values);
    }

    /// <summary>
    /// Handles the feature data received.
    /// </summary>
    /// <param name="featureName">Name of the feature.</param>
    public override void HandleFeatureDataReceived(string featureName)
    {
        DataTable newFeatureData;
        // Notifications for other feature names are ignored.
        if (featureName == Utility.FeatureSet.AmpDimLed.Values)
        {
            newFeatureData = base.Script.GetData(Utility.FeatureSet.AmpDimLed.Values);
            // Received data updates TempModel, not Model.
            PrepareData(newFeatureData,TempModel);
        }
    }
    /// <summary>
    /// Prepares the data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="model">The model.</param>
    private void PrepareData(DataTable data,AmpDimViewModelData model)
    {
        // Only a table with exactly one row is used; with zero rows or two or more rows the model
        // keeps its values.
        if (data.Rows.Count == 1)
        {
            int stopVoltage;
            int startVoltage;
            int stopLevel;
            int startLevel;
                

            // If any of the four columns is missing, nothing is copied, so the model is never half
            // updated.
            if (AreMandatoryFieldsAvailable(data))
            {
                foreach (DataRow row in data.Rows)
                {
                    // Each cell is unboxed with an int cast, so a cell holding anything other than
                    // a boxed int, such as DBNull, throws InvalidCastException.
                    stopLevel = (int) row[FeatureSet.AmpDimLed.StopLevel];
                    stopVoltage = (int) row[FeatureSet.AmpDimLed.StopVoltage];
                    startLevel = (int) row[FeatureSet.AmpDimLed.StartLevel];
                    startVoltage = (int) row[FeatureSet.AmpDimLed.StartVoltage];

                    model.Values.StopVoltage.Value = stopVoltage;
                    model.Values.StopLevel.Value = stopLevel;

                    model.Values.StartVoltage.Value = startVoltage;
                    model.Values.StartLevel.Value = startLevel;
                    // The table has exactly one row here, so the loop only serves to reach that
                    // row.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Determines whether [is mandatory fields available] [the specified data].
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns></returns>
    private bool AreMandatoryFieldsAvailable(DataTable data)
    {
        if (!data.Columns.Contains(FeatureSet.AmpDimLed.StopLevel) ||
            !data.Columns.Contains(FeatureSet.AmpDimLed.StopVoltage) ||
            !data.Columns.Contains(FeatureSet.AmpDimLed.StartLevel) ||
            !data.Columns.Contains(FeatureSet.AmpDimLed.StartVoltage))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Creates the feature table.
    /// </summary>
    /// <returns>DataTable</returns>
    private DataTable CreateFeatureTable()
    {
        DataTable ampDimData = new DataTable(FeatureSet.AmpDimLed.Values);

        // Columns are added in the order stop level, stop voltage, start level, start voltage, and
        // the positional Rows.Add below must use the same order.
        ampDimData.Columns.Add(FeatureSet.AmpDimLed.StopLevel, typeof (int));
        ampDimData.Columns.Add(FeatureSet.AmpDimLed.StopVoltage, typeof (int));
        ampDimData.Columns.Add(FeatureSet.AmpDimLed.StartLevel, typeof (int));
        ampDimData.Columns.Add(FeatureSet.AmpDimLed.StartVoltage, typeof (int));

        int stopLevel = Model.Values.StopLevel.Value;
        int stopVoltage = Model.Values.StopVoltage.Value;
        int startLevel = Model.Values.StartLevel.Value;
        int startVoltage = Model.Values.StartVoltage.Value;

        // Values are matched to columns by position, not by name.
        ampDimData.Rows.Add(
                                stopLevel,
                                stopVoltage,
                                startLevel,
                                startVoltage
                                );

        return ampDimData;
    }

    #endregion
}

/*
 * Converts amplitude dimming settings between the view model and a FeatureData made of named
 * DataTables, and drives device reads and writes through the feature script. GetFeatureData builds
 * an optional one-row Enabled table and a one-row Values table of four int columns. SetFeatureData
 * reads those tables back into a clone of the model and validates it. The device methods wrap
 * script calls in actions that run through ExecuteReadWriteFunction, tagged with the item name.
 * HandleFeatureDataReceived pulls a named table from the script and copies its values into the
 * temporary model, leaving Model untouched.
 */
using FeatureAmpDim;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using System;
using System.Data;
using Utility;

/// <summary>
/// Represents the Data Handler for the Amplitude Dimming Feature.
/// </summary>
class AmpDimDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AmpDimDataHandler"/> class.
    /// </summary>
    /// <param name="model">The model.</param>
    public AmpDimDataHandler(AmpDimViewModel model)
        : base(model, FeatureSet.AmpDim)
    {

    }

    #region Private Properties

    /// <summary>
    /// Gets the feature settings.
    /// </summary>
    private AmpDimViewModelData FeatureSettings => (AmpDimViewModelData)Model;

    /// <summary>
    /// Gets the temporary feature settings.
    /// </summary>
    private AmpDimViewModelData TempFeatureSettings => (AmpDimViewModelData)TempModel;

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether [is feature valid for saving].
    /// </summary>
    /// <returns>
    /// true if [is feature valid for saving]; otherwise, false.
    /// </returns>
    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    /// <summary>
    /// Gets the feature data.
    /// </summary>
    /// <param name="allowSaving">if set to <c>true</c> [allow saving].</param>
    /// <returns>
    /// Feature Data.
    /// </returns>
    public FeatureData GetFeatureData(bool allowSaving)
    {

        // The result is built before the validity check, so even a rejected model yields a
        // FeatureData carrying id, extension and version but no items.
        FeatureData data = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        // An invalid model reports an error and still returns the empty-item data, not null.
        // SetFeatureData, by contrast, returns null on failure.
        if (!FeatureSettings.IsValid)
        {
            string message = string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);

            InvokeErrorMessage(message);

            return data;
        }

        // With allowSaving false the result holds only the header fields and no items.
        if (allowSaving)
        {
            // The Enabled item is written only for models that support an enabled flag.
            // SetFeatureData reads it back only when present, so its absence is tolerated.
            if (Model.HasEnabled)
            {
                DataTable enabledTable = new DataTable(FeatureSet.AmpDim.Enabled);

                enabledTable.Columns.Add(FeatureSet.AmpDim.Enabled, typeof(bool));
                enabledTable.Rows.Add(Model.FeatureEnabled);

                FeatureItemData enabledItemData;
                enabledItemData = new FeatureItemData()
                {
                    ItemName = FeatureSet.AmpDim.Enabled,
                    FeatureData = enabledTable
                };
                data.ItemData.Add(enabledItemData.ItemName, enabledItemData);

            }

            DataTable valuesTable = new DataTable(FeatureSet.AmpDim.Values);

            // Rows.Add below fills columns by position, so its argument order must match this
            // column order: stop level, stop voltage, start level, start voltage. Readers look
            // columns up by name, so the order matters only here.
            valuesTable.Columns.Add(FeatureSet.AmpDim.StopLevel, typeof(int));
            valuesTable.Columns.Add(FeatureSet.AmpDim.StopVoltage, typeof(int));
            valuesTable.Columns.Add(FeatureSet.AmpDim.StartLevel, typeof(int));
            valuesTable.Columns.Add(FeatureSet.AmpDim.StartVoltage, typeof(int));

            valuesTable.Rows.Add(FeatureSettings.Values.StopLevel.Value, FeatureSettings.Values.StopVoltage.Value, FeatureSettings.Values.StartLevel.Value, FeatureSettings.Values.StartVoltage.Value);

            FeatureItemData valuesItemData;

            valuesItemData = new FeatureItemData()
            {
                ItemName = FeatureSet.AmpDim.Values,
                FeatureData = valuesTable
            };

            data.ItemData.Add(valuesItemData.ItemName, valuesItemData);
        }

        return data;
    }

    /// <summary>
    /// Sets the feature data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="allowLoadingEnabled">if set to <c>true</c> [allow loading enabled].</param>
    /// <param name="allowLoadingConfiguration">if set to <c>true</c> [allow loading configuration].</param>
    /// <returns></returns>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {

        // Values is required even when allowLoadingConfiguration is false, because this check runs
        // before either flag is looked at. Any input without it makes the whole load fail with
        // null.
        if (!data.ItemData.ContainsKey(FeatureSet.AmpDim.Values))
        {
            string message = string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, FeatureId);

            InvokeErrorMessage(message);

            return null;
        }


        // Loading goes into a clone, so the live Model stays as it was and the caller receives a
        // separate view model.
        AmpDimViewModelData modelData = (AmpDimViewModelData)Model.Clone();


        if (allowLoadingEnabled)
        {
            if (Model.HasEnabled)
            {
                if (data.ItemData.ContainsKey(FeatureSet.AmpDim.Enabled))
                {
                    FeatureItemData enabledItemData = data.ItemData[FeatureSet.AmpDim.Enabled];

                    // Only a table with exactly one row is accepted. With zero or several rows the
                    // clone silently keeps its current enabled value.
                    if (enabledItemData.FeatureData.Rows.Count == 1)
                    {
                        modelData.FeatureEnabled = (bool)enabledItemData.FeatureData.Rows[0][FeatureSet.AmpDim.Enabled];
                    }
                }
            }
        }

        if (allowLoadingConfiguration)
        {

            FeatureItemData valuesItemData = data.ItemData[FeatureSet.AmpDim.Values];

            int stopvoltage;
            int stopLevel;
            int startVoltage;
            int startLevel;




            // The same one-row rule applies here. Otherwise all four values keep their cloned
            // settings, with no error reported.
            if (valuesItemData.FeatureData.Rows.Count == 1)
            {
                // Unboxing with (int) requires the cell to hold an Int32. A long or a string in
                // the column throws InvalidCastException.
                stopvoltage = (int)valuesItemData.FeatureData.Rows[0][FeatureSet.AmpDim.StopVoltage];
                stopLevel = (int)valuesItemData.FeatureData.Rows[0][FeatureSet.AmpDim.StopLevel];
                startVoltage = (int)valuesItemData.FeatureData.Rows[0][FeatureSet.AmpDim.StartVoltage];
                startLevel = (int)valuesItemData.FeatureData.Rows[0][FeatureSet.AmpDim.StartLevel];

                modelData.Values.StopVoltage.Value = stopvoltage;
                modelData.Values.StopLevel.Value = stopLevel;
                modelData.Values.StartVoltage.Value = startVoltage;
                modelData.Values.StartLevel.Value = startLevel;
            }

        }

        // Validation runs even when nothing was loaded, so the returned model's validity reflects
        // the cloned values plus whatever replaced them.
        modelData.Validate();

        return modelData;
    }

    #endregion

    #region Device Functions

    /// <summary>
    /// Handles the reading of the enabled feature data.
    /// </summary>
    public override void ReadEnabled()
    {
        // This is a no-op for models without an enabled flag, matching WriteEnabled and
        // GetFeatureData.
        if (Model.HasEnabled)
        {
            GensAmpDimFeature ampdimScript = (GensAmpDimFeature)Script;
            Action action = () => ampdimScript.ReadEnabledState(ReadNode);
            ExecuteReadWriteFunction(action, FeatureSet.AmpDim.Enabled);
        }

    }

    /// <summary>
    /// Handles the reading of the configuration feature data.
    /// </summary>
    public override void ReadConfiguration()
    {
        GensAmpDimFeature ampdimScript = (GensAmpDimFeature)Script;

        Action action =
            () =>
            ampdimScript.ReadValues(ReadNode);

        // The item name passed here is the same key HandleFeatureDataReceived tests when the table
        // comes back.
        ExecuteReadWriteFunction(action, FeatureSet.AmpDim.Values);

    }

    /// <summary>
    /// Handles the writing of the Enabled feature data.
    /// </summary>
    public override void WriteEnabled()
    {


        if (Model.HasEnabled)
        {
            // The flag is copied into a local before the lambda is built. The write therefore uses
            // the value at call time, even if the action runs later.
            bool enabled = Model.FeatureEnabled;
            GensAmpDimFeature ampdimScript = (GensAmpDimFeature)Script;

            Action action =
                () =>
                ampdimScript.QueueEnabledWrite(enabled, WriteNode);

            ExecuteReadWriteFunction(action, FeatureSet.AmpDim.Enabled);
        }


    }

    /// <summary>
    /// Handles the writing of the configuration feature data to the device.
    /// </summary>
    public override void WriteConfiguration()
    {
        // The four values are likewise read now into locals that the lambda captures.
        int startvoltage = FeatureSettings.Values.StartVoltage.Value;
        int startLevel = FeatureSettings.Values.StartLevel.Value;
        int stopLevel = FeatureSettings.Values.StopLevel.Value;
       
        int stopvoltage = FeatureSettings.Values.StopVoltage.Value;

        GensAmpDimFeature ampdimScript = (GensAmpDimFeature)Script;

        Action action =
            () =>
            ampdimScript.WriteNetworkNode(startvoltage, stopvoltage, startLevel, stopLevel,
                    WriteNode);

        ExecuteReadWriteFunction(action, FeatureSet.AmpDim.Values);

    }

    #endregion

    #region Event Handler Methods

    /// <summary>
    /// handles feature data received event
    /// </summary>
    /// <param name="featureName"></param>
    public override void HandleFeatureDataReceived(string featureName)
    {

        // The table is fetched for any name. Names other than Enabled or Values are fetched and
        // then ignored.
        DataTable data = Script.GetData(featureName);


        //if data is for the enabled feature
        if (featureName == FeatureSet.AmpDim.Enabled)
        {

            // This expects the script's table to have at least one row and reads only the first.
            // An empty table makes Rows[0] throw.
            TempFeatureSettings.FeatureEnabled = (bool)data.Rows[0][FeatureSet.AmpDim.Enabled];

        }

        //if data is for the values feature
        else if (featureName == FeatureSet.AmpDim.Values)
        {

            int stopvoltage;
            int stopLevel;
            int startVoltage;
            int startLevel;

            stopvoltage = (int)data.Rows[0][FeatureSet.AmpDim.StopVoltage];
            stopLevel = (int)data.Rows[0][FeatureSet.AmpDim.StopLevel];
            startVoltage = (int)data.Rows[0][FeatureSet.AmpDim.StartVoltage];
            startLevel = (int)data.Rows[0][FeatureSet.AmpDim.StartLevel];

            // Received values go to the temporary model, so Model, and therefore what
            // GetFeatureData and WriteConfiguration use, is not changed by this handler.
            TempFeatureSettings.Values.StopVoltage.Value = stopvoltage;
            TempFeatureSettings.Values.StopLevel.Value = stopLevel;
            TempFeatureSettings.Values.StartVoltage.Value = startVoltage;
            TempFeatureSettings.Values.StartLevel.Value = startLevel;
        }
    }

    #endregion

}

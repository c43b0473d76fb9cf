using System.Data;
using CommLayer;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Utility;

/// <summary>
/// Represents the AmpDim feature script
/// responsible for the communication with all network nodes containing the feature
/// </summary>
internal abstract class AmpDimScriptBase : FeatureScript
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AmpDimScriptBase"/> class.
    /// </summary>
    protected AmpDimScriptBase(ICommunicationManager commManager)
        : base(commManager, null)
    {
        // The table name doubles as the key under which the table is stored at the end of the
        // constructor, and AddValueRow looks it up by that same key.
        DataTable data = new DataTable(FeatureSet.AmpDim.Values);

        // Column order matters because AddValueRow passes its values by position, so these columns
        // must stay in the order start voltage, stop voltage, start level, stop level.
        data.Columns.Add(FeatureSet.AmpDim.StartVoltage, typeof(int));
        data.Columns.Add(FeatureSet.AmpDim.StopVoltage, typeof(int));
        data.Columns.Add(FeatureSet.AmpDim.StartLevel, typeof(int));
        data.Columns.Add(FeatureSet.AmpDim.StopLevel, typeof(int));
        FeatureData.Add(FeatureSet.AmpDim.Values, data);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the values.
    /// </summary>
    internal abstract void ReadValues(NetworkNode node);

    /// <summary>
    /// Writes the values.
    /// </summary>
    /// <param name="startVoltage">The start voltage.</param>
    /// <param name="stopVoltage">The stop voltage.</param>
    /// <param name="startlevel">The start level.</param>
    /// <param name="stopLevel">The stop level.</param>
    /// <param name="node">The node.</param>
    internal abstract void WriteNetworkNode(int startVoltage, int stopVoltage,int startlevel, int stopLevel, NetworkNode node);

    /// <summary>
    /// Reads the values from the specified node.
    /// </summary>
    /// <param name="node">The node.</param>
    protected abstract void ReadNodeCore(NetworkNode node);

    /// <summary>
    /// Writes the values to the specified node.
    /// </summary>
    /// <param name="startVoltage">The start voltage.</param>
    /// <param name="stopVoltage">The stop voltage.</param>
    /// <param name="startlevel">The start level.</param>
    /// <param name="stopLevel">The stop level.</param>
    /// <param name="node">The node.</param>
    protected abstract void WriteNodeCore(int startVoltage, int stopVoltage, int startlevel, int stopLevel, NetworkNode node);

    /// <summary>
    /// Fills the feature data.
    /// </summary>
    /// <param name="startVoltage">The start voltage.</param>
    /// <param name="stopVoltage">The stop voltage.</param>
    /// <param name="startlevel">The start level.</param>
    /// <param name="stopLevel">The stop level.</param>
    protected void AddValueRow(int startVoltage,int stopVoltage, int startlevel, int stopLevel)
    {
        // Rows.Add maps arguments to columns by position, so this argument order must match the
        // column order set in the constructor.
        FeatureData[FeatureSet.AmpDim.Values].Rows.Add(
            startVoltage,
            stopVoltage,
            startlevel,
            stopLevel
            );
    }

    #endregion
}

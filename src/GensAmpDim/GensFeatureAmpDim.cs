/*
 * Holds a node's amp-dim settings (start and stop voltage and level) and an enabled flag, each in
 * its own DataTable inside FeatureData. The entry points clear the matching table and queue a read
 * or write through QueueAction. The queued core methods reach the node through memory-bank reads
 * or command entries, and the reply handlers add rows to the tables. Writes are range-checked
 * before anything is cleared or queued, so a call that throws leaves the table and the queue
 * unchanged. The core methods and the enabled reply handler are virtual, so a device variant can
 * change the wire format and still use this queueing and validation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics;
using NetworkLayout;
using Utility;

internal class GensAmpDimFeature : AmpDimScriptBase
{
    internal GensAmpDimFeature(ICommunicationManager commManager)
        : base(commManager)
    {
        // The table and its single bool column share one name, and AddEnabledRow fills the table.
        DataTable enabled = new DataTable(FeatureSet.AmpDim.Enabled);
        enabled.Columns.Add(FeatureSet.AmpDim.Enabled, typeof(bool));
        FeatureData.Add(FeatureSet.AmpDim.Enabled, enabled);
    }

    public override List<ushort> UsedMemoryBanks()
    {
        // Lists only the bank that ReadNodeCore reads the values from.
        return new List<ushort> {(ushort)ResourceLookup.GetInt(15)};
    }

    internal override void ReadValues(NetworkNode node)
    {
        // The table is cleared before the read is queued, so afterwards it holds only the rows
        // from this request's reply.
        FeatureData[FeatureSet.AmpDim.Values].Clear();
        QueueAction(() => ReadNodeCore(node), FeatureSet.AmpDim.Values, ReadWriteStatus.Read, node);
    }

    internal void ReadEnabledState(NetworkNode node)
    {
        FeatureData[FeatureSet.AmpDim.Enabled].Clear();
        QueueAction(() => ReadEnabledCore(node), FeatureSet.AmpDim.Enabled, ReadWriteStatus.Read, node);
    }

    internal override void WriteNetworkNode(int startVoltage, int stopVoltage, int startlevel, int stopLevel, NetworkNode node)
    {
        // Every bound comes from ResourceLookup, while the range text in each message is a fixed
        // literal passed to the format string.
        if (startVoltage < ResourceLookup.GetInt(16)
            || startVoltage > ResourceLookup.GetInt(17))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, "startVoltage", "50 - 500"));
        }
        if (stopVoltage < ResourceLookup.GetInt(18)
            || stopVoltage > ResourceLookup.GetInt(11))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, "stopVoltage", "50 - 500"));
        }
        // Both levels share the bounds ResourceLookup.GetInt(1) to GetInt(6), and that upper bound
        // is also the factor WriteNodeCore multiplies each level by.
        if (startlevel > ResourceLookup.GetInt(6) || startlevel < ResourceLookup.GetInt(1))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, "startLevel", "1 - 10"));
        }
        if (stopLevel > ResourceLookup.GetInt(6) || stopLevel < ResourceLookup.GetInt(1))
        {
            throw new ArgumentException(string.Format(FeatureGenericStrings.Script_FeatureValueNotWithinRange, "stopLevel", "1 - 10"));
        }
        FeatureData[FeatureSet.AmpDim.Values].Clear();
        QueueAction(() => WriteNodeCore(startVoltage, stopVoltage, startlevel, stopLevel, node), FeatureSet.AmpDim.Values, ReadWriteStatus.Write, node);
    }

    internal void QueueEnabledWrite(bool enabled, NetworkNode node)
    {
        FeatureData[FeatureSet.AmpDim.Enabled].Clear();
        QueueAction(() => WriteEnabledCommand(enabled, node), FeatureSet.AmpDim.Enabled, ReadWriteStatus.Write, node);
    }

    protected override void ReadNodeCore(NetworkNode node)
    {
        // Reads ResourceLookup.GetInt(14) bytes from bank GetInt(15), starting at offset
        // GetInt(2), and hands the reply to HandleValuesReply.
        ReadMemoryBank((ushort)ResourceLookup.GetInt(15), (byte)ResourceLookup.GetInt(2), (byte)ResourceLookup.GetInt(14), HandleValuesReply, node);
    }

    protected virtual void ReadEnabledCore(NetworkNode node)
    {
        // The base reads the enabled flag from a different bank and offset than the values, and a
        // subclass may override this.
        ReadMemoryBank((ushort)ResourceLookup.GetInt(19), (byte)ResourceLookup.GetInt(20), (byte)ResourceLookup.GetInt(0), HandleEnabledReply, node);
    }

    protected override void WriteNodeCore(int startVoltage, int stopVoltage, int startlevel, int stopLevel, NetworkNode node)
    {
        // Each 16-bit value v is split into its low byte, v & GetInt(21), and its high byte, (v >>
        // GetInt(14)) & GetInt(21), and the slot for each byte comes from ResourceLookup.
        int voltageAmpDim = ResourceLookup.GetInt(6) * startlevel;
        byte[] writedata = new byte[ResourceLookup.GetInt(14)];
        writedata[ResourceLookup.GetInt(4)] = (byte)(voltageAmpDim & ResourceLookup.GetInt(21));
        writedata[ResourceLookup.GetInt(3)] = (byte)((voltageAmpDim >> ResourceLookup.GetInt(14)) & ResourceLookup.GetInt(21));

        writedata[ResourceLookup.GetInt(20)] = (byte)(startVoltage & ResourceLookup.GetInt(21));
        writedata[ResourceLookup.GetInt(12)] = (byte)((startVoltage >> ResourceLookup.GetInt(14)) & ResourceLookup.GetInt(21));

        // The same variable is reused for the scaled stop level once the start level's bytes have
        // been stored.
        voltageAmpDim = ResourceLookup.GetInt(6) * stopLevel;
        writedata[ResourceLookup.GetInt(13)] = (byte)(stopVoltage & ResourceLookup.GetInt(21));
        writedata[ResourceLookup.GetInt(2)] = (byte)((stopVoltage >> ResourceLookup.GetInt(14)) & ResourceLookup.GetInt(21));

        writedata[ResourceLookup.GetInt(0)] = (byte)(voltageAmpDim & ResourceLookup.GetInt(21));
        writedata[ResourceLookup.GetInt(1)] = (byte)((voltageAmpDim >> ResourceLookup.GetInt(14)) & ResourceLookup.GetInt(21));

        // All four values go to the node in one command entry, and the last argument is true only
        // when ResourceLookup.GetInt(0) is nonzero.
        WriteCommandEntry((ushort)ResourceLookup.GetInt(22), (byte)ResourceLookup.GetInt(23), writedata, node, ResourceLookup.GetInt(0) != 0);
    }

    protected virtual void WriteEnabledCommand(bool enabled, NetworkNode node)
    {
        byte[] writedata = new byte[ResourceLookup.GetInt(3)];
        writedata[ResourceLookup.GetInt(0)] = (byte)ResourceLookup.GetInt(20);
        // Enabled writes ResourceLookup.GetInt(0) and disabled writes GetInt(1), and the slot
        // before it holds GetInt(20).
        writedata[ResourceLookup.GetInt(1)] = (byte)(enabled ? ResourceLookup.GetInt(0) : ResourceLookup.GetInt(1));
        WriteCommandEntry((ushort)ResourceLookup.GetInt(22), (byte)ResourceLookup.GetInt(3), writedata, node, ResourceLookup.GetInt(0) != 0);
    }

    protected void AddEnabledRow(bool enabled)
    {
        FeatureData[FeatureSet.AmpDim.Enabled].Rows.Add(enabled);
    }

    protected virtual void HandleEnabledReply(CommunicationMessage message)
    {
        // The byte is masked with ResourceLookup.GetInt(24), and the flag is true only when the
        // masked value is greater than GetInt(1).
        bool enabled = (message.Data[ResourceLookup.GetInt(1)] & ResourceLookup.GetInt(24)) > ResourceLookup.GetInt(1);
        AddEnabledRow(enabled);
    }

    private void HandleValuesReply(CommunicationMessage message)
    {
        // Each field is rebuilt as its high byte shifted left plus its low byte, and levels are
        // then divided by GetInt(6) with integer division, which drops any remainder.
        int startVoltage = (message.Data[ResourceLookup.GetInt(1)] << ResourceLookup.GetInt(14)) + message.Data[ResourceLookup.GetInt(0)];
        int startLevel = ((message.Data[ResourceLookup.GetInt(2)] << ResourceLookup.GetInt(14)) + message.Data[ResourceLookup.GetInt(13)]) / ResourceLookup.GetInt(6);
        int stopVoltage = (message.Data[ResourceLookup.GetInt(3)] << ResourceLookup.GetInt(14)) + message.Data[ResourceLookup.GetInt(4)];
        int stopLevel = ((message.Data[ResourceLookup.GetInt(12)] << ResourceLookup.GetInt(14)) + message.Data[ResourceLookup.GetInt(20)]) / ResourceLookup.GetInt(6);

        // All four values go into one row through AddValueRow, which this class inherits.
        AddValueRow(startVoltage, stopVoltage, startLevel, stopLevel);
    }
}

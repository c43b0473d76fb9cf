/*
 * Reads and writes an AmpDim node's dimming values in memory bank 52082, from offset 3, as one
 * 12-byte block. ReadValues and WriteNetworkNode clear the stored Values data and queue the core
 * operation. WriteNodeCore packs two 16-bit voltages and two percent levels and writes them inside
 * an unlock/lock pair. The read callback unpacks the same layout into a value row.
 */
using System;
using System.Collections.Generic;
using Utility;

internal class AmpDimFeature : AmpDimScriptBase
{

    private const UInt16 FEATURE_MB = 52082;
    private const byte VALUES_ADDRESS = 0x03;

    internal AmpDimFeature(CommLayer.ICommunicationManager commManager)
        : base(commManager) { }

    public override List<UInt16> UsedMemoryBanks()
    {
        return new List<UInt16> { FEATURE_MB };
    }

    internal override void ReadValues(NetworkLayout.NetworkNode node)
    {
        FeatureData[FeatureSet.AmpDimLed.Values].Clear();
        // This only queues the read; the bytes come back later through AmpDimValuesCb.
        QueueAction(() => ReadNodeCore(node), FeatureSet.AmpDimLed.Values, CommLayerInterface.ReadWriteStatus.Read, node);
    }

    internal override void WriteNetworkNode(int startVoltage, int stopVoltage, int startlevel, int stopLevel, NetworkLayout.NetworkNode node)
    {
        // Levels must be 0–100 and voltages 0–65535, so the later byte casts and Convert.ToUInt16
        // cannot overflow; bad input throws before anything is cleared or queued.
        if (startlevel < 0 || startlevel > 100) { throw new ArgumentException(String.Format(FeatureGenerics.FeatureGenericStrings.Script_FeatureValueNotWithinRange, "startlevel", "0/100")); }
        if (stopLevel < 0 || stopLevel > 100) { throw new ArgumentException(String.Format(FeatureGenerics.FeatureGenericStrings.Script_FeatureValueNotWithinRange, "stopLevel", "0/100")); }
        if (startVoltage < 0 || startVoltage > 65535) { throw new ArgumentException(String.Format(FeatureGenerics.FeatureGenericStrings.Script_FeatureValueNotWithinRange, "start Voltage", "0/65535")); }
        if (stopVoltage < 0 || stopVoltage > 65535) { throw new ArgumentException(String.Format(FeatureGenerics.FeatureGenericStrings.Script_FeatureValueNotWithinRange, "stop Voltage", "0/65535")); }

        FeatureData[FeatureSet.AmpDimLed.Values].Clear();
        QueueAction(() => WriteNodeCore(startVoltage, stopVoltage, startlevel, stopLevel, node), FeatureSet.AmpDimLed.Values, CommLayerInterface.ReadWriteStatus.Write, node);
    }

    protected override void ReadNodeCore(NetworkLayout.NetworkNode node)
    {
        ReadMemoryBank(FEATURE_MB, VALUES_ADDRESS, 12, AmpDimValuesCb, node);
    }

    protected override void WriteNodeCore(int startVoltage, int stopVoltage, int startlevel, int stopLevel, NetworkLayout.NetworkNode node)
    {
        var writeData = new Byte[12];
        // Voltages go out high byte first: on a little-endian host, 300 (0x012C) gives
        // [0x2C,0x01], which Array.Reverse turns into [0x01,0x2C].
        byte[] inputStart = BitConverter.GetBytes(Convert.ToUInt16(startVoltage));

        byte[] inputEnd = BitConverter.GetBytes(Convert.ToUInt16(stopVoltage));

        Array.Reverse(inputStart);
        Array.Reverse(inputEnd);

        // Layout: start voltage in bytes 0–1, stop voltage high byte in 2 and low byte in 4, start
        // level in 3, stop level in 5; bytes 6–11 stay zero.
        writeData[0] = inputStart[0];
        writeData[1] = inputStart[1];
        writeData[2] = inputEnd[0];
        writeData[4] = inputEnd[1];

        writeData[3] = (byte)startlevel;
        writeData[5] = (byte)stopLevel;

        // The bank is unlocked only for this write and locked again straight after it.
        UnlockMemoryBank(FEATURE_MB, node);
        WriteMemoryBank(FEATURE_MB, VALUES_ADDRESS, writeData, node);
        LockMemoryBank(FEATURE_MB, node);
    }


    private void AmpDimValuesCb(CommLayerInterface.CommunicationMessage message)
    {
        // Rebuilds the voltages from the same byte positions WriteNodeCore uses, so 0x01,0x2C
        // gives (1<<8)+44 = 300; the levels are taken directly from bytes 3 and 5.
        Int32 startVtg = (message.Data[0] << 8) + message.Data[1];
        Int32 endVtg = (message.Data[2] << 8) + message.Data[4];
        AddValueRow(startVtg, endVtg, message.Data[3], message.Data[5]);
    }
}

/*
 * Replaces the generic amp-dim feature's writes and its enabled-state access with direct access to
 * the lockable memory bank ResourceLookup.GetInt(15), in place of command entries. A values write
 * unlocks that bank, writes four big-endian 16-bit fields one at a time, then locks it again. The
 * enabled flag is written and read at its own offset in the same bank. Reading values, queueing
 * and row storage are inherited, and the enabled reply reaches the table through AddEnabledRow.
 */
using System;
using CommLayer;
using NetworkLayout;
using CommLayerInterface;
using Utility;

internal class GenXPhoenixAmpDimFeature : GensAmpDimFeature
{
    internal GenXPhoenixAmpDimFeature(ICommunicationManager commManager)
        : base(commManager)
    {
    }

    protected override void WriteNodeCore(int startVoltage, int stopVoltage, int startlevel, int stopLevel, NetworkNode node)
    {
        // Levels are stored multiplied by ResourceLookup.GetInt(6), and the inherited
        // HandleValuesReply divides by that factor to recover them.
        int voltageAmpDim = ResourceLookup.GetInt(6) * startlevel;
        int stopVoltageAmpDim = ResourceLookup.GetInt(6) * stopLevel;

        // Every write in this method sits between this unlock and the matching lock, and each
        // value is cast to ushort before it is turned into two big-endian bytes.
        UnlockMemoryBank((ushort)ResourceLookup.GetInt(15), node);

        WriteMemoryBank((ushort)ResourceLookup.GetInt(15), (byte)ResourceLookup.GetInt(2), Conversion.ToBigEndianByteArray((ushort)startVoltage), node);

        WriteMemoryBank((ushort)ResourceLookup.GetInt(15), (byte)ResourceLookup.GetInt(12), Conversion.ToBigEndianByteArray((ushort)stopVoltage), node);

        WriteMemoryBank((ushort)ResourceLookup.GetInt(15), (byte)ResourceLookup.GetInt(14), Conversion.ToBigEndianByteArray((ushort)voltageAmpDim), node);

        WriteMemoryBank((ushort)ResourceLookup.GetInt(15), (byte)ResourceLookup.GetInt(25), Conversion.ToBigEndianByteArray((ushort)stopVoltageAmpDim), node);

        LockMemoryBank((ushort)ResourceLookup.GetInt(15), node);
    }

    protected override void WriteEnabledCommand(bool enabled, NetworkNode node)
    {
        // The enabled write uses the same unlock, write, lock order as the values write.
        UnlockMemoryBank((ushort)ResourceLookup.GetInt(15), node);

        byte[] writedata = new byte[ResourceLookup.GetInt(0)];
        writedata[ResourceLookup.GetInt(1)] = Conversion.ToByte(enabled);
        WriteMemoryBank((ushort)ResourceLookup.GetInt(15), (byte)ResourceLookup.GetInt(26), writedata, node);

        LockMemoryBank((ushort)ResourceLookup.GetInt(15), node);
    }

    protected override void ReadEnabledCore(NetworkNode node)
    {
        // Reads the same offset and byte count that WriteEnabledCommand writes, so a read returns
        // the flag as it was last written here.
        ReadMemoryBank((ushort)ResourceLookup.GetInt(15), (byte)ResourceLookup.GetInt(26), (byte)ResourceLookup.GetInt(0), HandleEnabledReply, node);
    }

    protected override void HandleEnabledReply(CommunicationMessage message)
    {
        // Convert.ToBoolean treats any nonzero byte as true, whereas the base handler masks the
        // byte first.
        AddEnabledRow(Convert.ToBoolean(message.Data[ResourceLookup.GetInt(1)]));
    }
}

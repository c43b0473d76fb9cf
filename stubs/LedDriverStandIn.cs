// A plain stand-in for the LED drivers on the bus behind the communication manager, not the drivers themselves:
// each node's memory banks are bytes, 0 until written; a write to a bank that is not unlocked is refused;
// a command entry is not executed (the driver's firmware is not rebuilt). Every memory write and command
// is written as one line to the TextWriter that it is given.
using System;
using System.Collections.Generic;
using System.IO;
using CommLayer;
using NetworkLayout;

public class LedDriverStandIn : ICommunicationManager
{
    private readonly Dictionary<(int, ushort), byte[]> _banks = new Dictionary<(int, ushort), byte[]>();
    private readonly HashSet<(int, ushort)> _unlocked = new HashSet<(int, ushort)>();
    private readonly TextWriter _log;

    public LedDriverStandIn(TextWriter log)
    {
        _log = log;
    }

    public byte[] ReadMemoryBank(ushort bank, byte address, byte length, NetworkNode node)
    {
        byte[] data = new byte[length];
        Array.Copy(Bank(bank, node), address, data, 0, length);
        return data;
    }

    public void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
    {
        if (!_unlocked.Contains((node.Address, bank)))
        {
            throw new InvalidOperationException(string.Format("Memory bank {0} of node {1} is locked.", bank, node.Address));
        }
        data.CopyTo(Bank(bank, node), address);
        _log.WriteLine("node {0}: memory bank {1} address {2}: {3}", node.Address, bank, address, Hex(data));
    }

    public void UnlockMemoryBank(ushort bank, NetworkNode node)
    {
        _unlocked.Add((node.Address, bank));
    }

    public void LockMemoryBank(ushort bank, NetworkNode node)
    {
        _unlocked.Remove((node.Address, bank));
    }

    public void WriteCommandEntry(ushort bank, byte command, byte[] data, NetworkNode node, bool flag)
    {
        _log.WriteLine("node {0}: command {1} to bank {2}: {3}", node.Address, command, bank, Hex(data));
    }

    private byte[] Bank(ushort bank, NetworkNode node)
    {
        if (!_banks.TryGetValue((node.Address, bank), out byte[] bytes))
        {
            bytes = new byte[512];
            _banks.Add((node.Address, bank), bytes);
        }
        return bytes;
    }

    private static string Hex(byte[] data)
    {
        return BitConverter.ToString(data).Replace('-', ' ');
    }
}

using NetworkLayout;

namespace CommLayer
{
    /// <summary>
    /// The communication with the network nodes on the bus.
    /// </summary>
    public interface ICommunicationManager
    {
        byte[] ReadMemoryBank(ushort bank, byte address, byte length, NetworkNode node);

        void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node);

        void UnlockMemoryBank(ushort bank, NetworkNode node);

        void LockMemoryBank(ushort bank, NetworkNode node);

        void WriteCommandEntry(ushort bank, byte command, byte[] data, NetworkNode node, bool flag);
    }
}

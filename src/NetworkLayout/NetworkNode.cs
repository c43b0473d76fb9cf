namespace NetworkLayout
{
    /// <summary>
    /// Represents a node on the bus.
    /// </summary>
    public class NetworkNode
    {
        public NetworkNode(int address)
        {
            Address = address;
        }

        public int Address { get; }
    }
}

namespace CommLayerInterface
{
    /// <summary>
    /// Represents a reply from a network node.
    /// </summary>
    public class CommunicationMessage
    {
        public byte[] Data { get; set; }
    }
}

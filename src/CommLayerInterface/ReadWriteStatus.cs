/*
 * Tells QueueAction whether to raise FeatureDataReceived after its action.
 */
namespace CommLayerInterface
{
    public enum ReadWriteStatus
    {
        Read,
        Write
    }
}

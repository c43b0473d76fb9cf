/*
 * Holds the name text of the AmpDim model as a shared constant.
 */
namespace Utility
{
    public static class Constants
    {
        public const string stAmpDimModel = "AmpDim model";
    }
}

/*
 * Extension predicates, each testing a CNC connection type against one exact value.
 */
namespace ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    public static class CncConnectionTypeExtensions
    {
        public static bool IsEndToEndConnection(this CncConnectionType connectionType)
        {
            // Every other value gives false, ENDPOINT_TO_MIDDLE included.
            return connectionType == CncConnectionType.END_TO_END;
        }

        /// <summary>The member's end meets the connected member's middle.</summary>
        public static bool IsEndPointToMiddleConnection(this CncConnectionType connectionType)
        {
            return connectionType == CncConnectionType.ENDPOINT_TO_MIDDLE;
        }
    }
}

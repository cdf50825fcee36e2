/*
 * Picks the layer of a connecting wall that a given layer of the current wall joins to, and pairs
 * it with a framing datum plane. Unless the old method is requested, a static switch picks either
 * the priority table lookup or the core structural matcher. When the old method is requested, or
 * neither lookup yields a layer, it returns a ConnectingLayerInfoOldMethod instead.
 */
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis {
    public class IConnectingLayerInfoFactory {
        /// <summary>
        /// Static and shared by every Create call, so changing it switches the detection method for
        /// all later joins in the process.
        /// </summary>
        public static bool UseNewLayerByPriorityDetection = true;

        public static IConnectingLayerInfo Create(Wall connectingWall, Wall currentWall,
            CompoundStructureLayerInfo currentWallNeededLayer, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection, bool useOldMethod = false, bool currentWallIsLNotButt = false) {
            if (!useOldMethod) {
                CompoundStructureLayerInfo conLayer = null;
                if (UseNewLayerByPriorityDetection) {
                    conLayer = LayerByPriorityJoinerTableImplementation.GetConnectedLayer(currentWallNeededLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection, currentWallIsLNotButt);
                } else {
                    conLayer = WallCoreLayerJoiner.GetConnectedLayer(currentWallNeededLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection);
                }

                // A null layer from either lookup falls through to the old-method result, so
                // Create itself never returns null.
                if (conLayer != null) {
                    // The datum plane is built on the connecting wall from the matched layer's
                    // center curve; GetDatumPlane swallows errors and may hand back null here.
                    return new ConnectingLayerInfo(conLayer, WallCoreLayerJoiner.GetDatumPlane(conLayer.CenterCurve, new FramingHost(connectingWall)));
                }
            }
            return new ConnectingLayerInfoOldMethod(connectingWall, currentWallNeededLayer);
        }
    }
}

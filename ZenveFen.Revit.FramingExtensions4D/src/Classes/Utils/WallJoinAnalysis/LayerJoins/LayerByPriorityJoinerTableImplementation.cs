/*
 * Finds the connecting-wall layer that a current-wall layer should join to, using a table of layer
 * pairs. Both walls' layer lists are first put in a common order, then additional virtual layers
 * are matched directly to their counterparts. Virtual and membrane layers are then dropped. A
 * requested layer outside the core is handed to LayersByPriorityJoiner, while a core layer, or one
 * missing from the filtered list, is resolved through a JoinTable. The table is laid out one way
 * for an L join and transposed for a butt join.
 */
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using System.Collections.Generic;
using System;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins {
    public class LayerByPriorityJoinerTableImplementation {
        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall,
            HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection, bool currentWallIsLNotButt) {

            XYZ normalFromCurrentToConnecting = currentWallVectorToConnection;
            XYZ normalFromConnectedToCurrent = connectedWallVectorToConnection;
            // Each flag is set when that wall's normal points to the side of the other wall's
            // vector, tested with zero tolerance; a set flag reverses that wall's layer list so
            // both lists are read in the same direction at the junction.
            bool changeConnectedNormal = VectorUtils.IsVectorPointingToSide(connectingWall.GetHostObjectNormal(), normalFromCurrentToConnecting, 0);
            bool changeCurrentNormal = VectorUtils.IsVectorPointingToSide(currentWall.GetHostObjectNormal(), normalFromConnectedToCurrent, 0);

            List<CompoundStructureLayerInfo> layersInConnectedWall = HostObjectProfileUtilities.GetAllLayers(connectingWall);
            List<CompoundStructureLayerInfo> layersInCurrentWall = HostObjectProfileUtilities.GetAllLayers(currentWall);
            if (changeConnectedNormal)
                layersInConnectedWall.Reverse();
            if (changeCurrentNormal)
                layersInCurrentWall.Reverse();

            #region preprocessing

            #region get additional

            // Additional external or internal virtual layers match only a layer of the same kind;
            // Find gives null when the connecting wall has none, and the factory then falls back
            // to the old method.
            if (currentWallsLayer.IsAdditionalExternalVirtualLayer()) {
                return layersInConnectedWall.Find(l => l.IsAdditionalExternalVirtualLayer());
            }
            if (currentWallsLayer.IsAdditionalInternalVirtualLayer()) {
                return layersInConnectedWall.Find(l => l.IsAdditionalInternalVirtualLayer());
            }


            #region remove

            // The removal runs after the virtual-layer returns above, so virtual and membrane
            // layers never become rows or columns of the table.
            layersInConnectedWall.RemoveAll(l => l.IsVirtualLayer()); //remove AdditionalExternal and AdditionalInternal				
            layersInCurrentWall.RemoveAll(l => l.IsVirtualLayer()); // remove AdditionalExternal and AdditionalInternal	
            layersInCurrentWall.RemoveAll(l => l.Layer.Function == MaterialFunctionAssignment.Membrane); // remove membrane 
            layersInConnectedWall.RemoveAll(l => l.Layer.Function == MaterialFunctionAssignment.Membrane); //remove membrane				

            #endregion

            bool isCurrentInCoreBefore = false;

            // The scan matches the requested layer by LayerId in the reordered list. A core match
            // breaks out to the table path, and a non-core match delegates with the caller's
            // original vectors. If the layer was filtered out above, for example a membrane, the
            // loop ends without a match and the table path is used.
            foreach(CompoundStructureLayerInfo cLayer in layersInCurrentWall) {
                if(cLayer.Layer.LayerId == currentWallsLayer.Layer.LayerId) {
                    if(cLayer.IsInCoreBoundary) {
                        break;
                    } else {
                        return LayersByPriorityJoiner.GetConnectedLayer(currentWallsLayer, currentWall,
            connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection);
                    }
                } else {
                    if(cLayer.IsInCoreBoundary) {
                        isCurrentInCoreBefore = true;
                    }
                }
            }

            #endregion	

            /*
			making the table:
			for L-obj, currentWall layers are in rows (connectedWall layers by columns)
			for butt join currentWall layers are in columns (connectedWall layers in rows)
			*/

            JoinTableCell[,] tbl;

            // L join: rows are current-wall layers and columns are connecting-wall layers, so cell
            // [i, j] pairs current layer i with connecting layer j.
            if(currentWallIsLNotButt) {
                tbl = new JoinTableCell[layersInCurrentWall.Count, layersInConnectedWall.Count];
                for (int i = 0; i < tbl.GetLength(0); i++) {
                    for (int j = 0; j < tbl.GetLength(1); j++) {
                        tbl[i, j] = new JoinTableCell(layersInCurrentWall[i], layersInConnectedWall[j]);
                    }
                }
            } else {
                // Butt join: the layout is transposed, so the first JoinTableCell argument is
                // always the row layer, here a connecting-wall layer.
                tbl = new JoinTableCell[layersInConnectedWall.Count, layersInCurrentWall.Count];
                for (int i = 0; i < tbl.GetLength(0); i++) {
                    for (int j = 0; j < tbl.GetLength(1); j++) {
                        tbl[i, j] = new JoinTableCell(layersInConnectedWall[i], layersInCurrentWall[j]);
                    }
                }
            }

            // The orientation flag passed to JoinTable and the lookup method chosen below must
            // match the layout just built; mixing them would read current-wall layers from the
            // wrong axis.
            JoinTable joinTable = new JoinTable(tbl, currentWallIsLNotButt);
            if (currentWallIsLNotButt) {
                return joinTable.GetConnectedLayer(currentWallsLayer);
            }
            return joinTable.GetConnectedLayerCurrentWallIsInColumnLisInRow(currentWallsLayer);

            #endregion
        }
    }
}

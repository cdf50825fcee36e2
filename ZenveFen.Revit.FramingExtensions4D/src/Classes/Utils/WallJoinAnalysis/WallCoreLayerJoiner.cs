/*
 * Builds framing datum planes for wall layers and matches a core Structure layer of one wall to
 * one in a joining wall by ordinal position. GetConnectedLayer orders both walls' layers the same
 * way as the other joiners. It then counts core Structure layers in the current wall up to the
 * requested one. FindCoreStructuralLayerInConnectedWall takes the same ordinal in the connecting
 * wall, or its last such layer when that ordinal does not exist. Each method catches all
 * exceptions and returns null rather than throwing.
 */
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis {
    public class WallCoreLayerJoiner {
        /// <summary>
        /// Returns a plane through the layer curve: an arc-based plane when the host wall's
        /// location curve is an Arc, otherwise a plane through the curve's start point using the
        /// FrameDatumPlane normal.
        /// </summary>
        public static FrameDatumPlane GetDatumPlane(Curve currentLayerCurve, FramingHost host) {
            FrameDatumPlane framePlane = null;
            try {
                bool isCurrentArc = false;
                // Only a Wall parent gets its location curve inspected; any other host goes down
                // the straight-plane branch.
                if (host.ParentHost is Wall) {
                    Curve wallLocation = host.DirectFrameHost.GetLocationCurveCurve();
                    isCurrentArc = wallLocation is Arc;
                }

                if (isCurrentArc) {
                    Arc curArc = currentLayerCurve as Arc;
                    framePlane = FrameDatumPlane.GetArcFrameDatumPlane(curArc, host);
                } else {
                    framePlane = new FrameDatumPlane(host);
                    // If this line throws, framePlane has already been assigned and is returned
                    // without its FramePlane set, not null.
                    framePlane.FramePlane = PlaneUtils.NewPlane(framePlane.Normal, currentLayerCurve.GetEndPoint(0));
                }
            } catch {
            }
            return framePlane;
        }

        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection) {
            try {
                // Only core layers with the Structure function are handled; anything else returns
                // null so the factory can use the old method.
                if (!currentWallsLayer.IsInCoreBoundary ||
                    currentWallsLayer.Layer.Function != MaterialFunctionAssignment.Structure) {
                    return null;
                }

                XYZ normalFromCurrentToConnecting = currentWallVectorToConnection;
                XYZ normalFromConnectedToCurrent = connectedWallVectorToConnection;
                bool changeConnectedNormal = VectorUtils.IsVectorPointingToSide(connectingWall.GetHostObjectNormal(), normalFromCurrentToConnecting, 0);
                bool changeCurrentNormal = VectorUtils.IsVectorPointingToSide(currentWall.GetHostObjectNormal(), normalFromConnectedToCurrent, 0);

                List<CompoundStructureLayerInfo> layersInConnectingProfile = HostObjectProfileUtilities.GetAllLayers(connectingWall);
                List<CompoundStructureLayerInfo> layersInCurrentWallProfile = HostObjectProfileUtilities.GetAllLayers(currentWall);
                if (changeConnectedNormal)
                    layersInConnectingProfile.Reverse();
                if (changeCurrentNormal)
                    layersInCurrentWallProfile.Reverse();

                // Starts at -1 so the first core Structure layer gets ordinal 0. Example: core
                // Structure layers A, B, C with B requested gives ordinal 1. If the requested
                // layer is never matched, the count ends at the last ordinal, or stays -1 when
                // there is none.
                int structuralLayerCounter = -1;
                for (int layerCounter = 0; layerCounter < layersInCurrentWallProfile.Count; layerCounter++) {
                    CompoundStructureLayerInfo analyzedLayer = layersInCurrentWallProfile[layerCounter];
                    if (analyzedLayer.IsInCoreBoundary &&
                        analyzedLayer.Layer.Function == MaterialFunctionAssignment.Structure) {
                        structuralLayerCounter++;
                        if (analyzedLayer.EqualsTo(currentWallsLayer)) {
                            break;
                        }
                    }
                }

                // A null here, meaning the connecting wall has no core Structure layer, falls to
                // the final return null.
                CompoundStructureLayerInfo connectedWallLayerToFrame = FindCoreStructuralLayerInConnectedWall(layersInConnectingProfile, structuralLayerCounter);
                if (connectedWallLayerToFrame != null) {
                    return connectedWallLayerToFrame;
                }
            } catch {
            }
            return null;
        }

        /// <summary>
        /// Находит в соединяемой стене слой для присоединения.
        /// </summary>
        /// <param name="connectedWallLayers">Слои соединяемой стены.</param>
        /// <param name="currentWallStructuralCoreLayerCounter">Текущий счетчик слоев с функцией Structure в ядре.</param>
        /// <returns>Слой в соединяемой стене, или null, если слой не найден (или значение параметров было null).</returns>
        private static CompoundStructureLayerInfo FindCoreStructuralLayerInConnectedWall(
            List<CompoundStructureLayerInfo> connectedWallLayers, int currentWallStructuralCoreLayerCounter) {
            try {
                // Keys are assigned by pre-increment in list order, so they run 0..n-1 with no
                // gaps and the Add call cannot collide.
                int layerCounter = -1;
                Dictionary<int, CompoundStructureLayerInfo> connectedWallLayersDictionary = new Dictionary<int, CompoundStructureLayerInfo>();
                foreach (CompoundStructureLayerInfo analyzedLayer in connectedWallLayers) {
                    if (analyzedLayer.IsInCoreBoundary &&
                        analyzedLayer.Layer.Function == MaterialFunctionAssignment.Structure) {
                        connectedWallLayersDictionary.Add(++layerCounter, analyzedLayer);
                    }
                }
                // An exact ordinal wins. Otherwise the highest key, the last core Structure layer,
                // is used. Example: ordinal 2 against keys 0 and 1 returns key 1, and an ordinal
                // of -1 also lands on the last layer.
                if (connectedWallLayersDictionary.ContainsKey(currentWallStructuralCoreLayerCounter)) {
                    return connectedWallLayersDictionary[currentWallStructuralCoreLayerCounter];
                }
                // With no core Structure layers the dictionary is empty and null is returned.
                if (connectedWallLayersDictionary.Values.Any()) {
                    return connectedWallLayersDictionary[connectedWallLayersDictionary.Keys.Max()];
                }
            } catch {
            }
            return null;
        }

        /// <summary>
        /// Представляет собой пару слоев, которые соединяются (принадлежат разным профилям), в случае, если структурный слой в ядре.
        /// </summary>
        class ConnectedCoreStructuralLayersPair {
            /// <summary>
            /// Текущий слой текущей стены.
            /// </summary>
            public CompoundStructureLayerInfo CurrentLayer;

            /// <summary>
            /// Слой, который присоединяется к текущему слою.
            /// </summary>
            public CompoundStructureLayerInfo ConnectedLayer;

            /// <summary>
            /// Конструктор.
            /// </summary>
            /// <param name="currentLayer">Текущий слой текущей стены.</param>
            /// <param name="connectedLayer">Слой, который присоединяется к текущему слою.</param>
            public ConnectedCoreStructuralLayersPair(CompoundStructureLayerInfo currentLayer, CompoundStructureLayerInfo connectedLayer) {
                CurrentLayer = currentLayer;
                ConnectedLayer = connectedLayer;
            }
        }
    }
}

using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis {
    /// <summary>
    /// Picks, for one layer of the current wall, the layer of the connecting wall at which that
    /// layer has to stop, using layer side and function priority.
    /// </summary>
    public class LayersByPriorityJoiner {
        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall,
            HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection) {
            try {
                // The candidates come from the connecting wall only, already ordered from the side
                // facing the current wall and filtered to the matching side of the core.
                List<CompoundStructureLayerInfo> layersToAnalyze = GetLayersToAnalyze(currentWallsLayer, currentWall, connectingWall
                    , currentWallVectorToConnection, connectedWallVectorToConnection);

                for (int layerCounter = 0; layerCounter < layersToAnalyze.Count; layerCounter++) {
                    CompoundStructureLayerInfo analyzedLayer = layersToAnalyze[layerCounter];
                    // The first candidate that cannot be passed wins, so list order decides the
                    // result; reversing the list would return a different layer.
                    if (!CanPass(currentWallsLayer, analyzedLayer)) {
                        return analyzedLayer;
                    }
                }
            } catch {
                //ignored
            }
            // Null when every candidate can be passed, when there are no candidates, or when any
            // step throws, since exceptions are swallowed.
            return null;
        }

        ///Возвращает список слоев, которые необходимо проанализировать, для определения того, какие и на сколько
        ///слоев нужно разорвать у стены, которая присоединяется.
        private static List<CompoundStructureLayerInfo> GetLayersToAnalyze(
            CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall,
            HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection) {
            XYZ normalFromCurrentToConnecting = currentWallVectorToConnection;
            XYZ normalFromConnectedToCurrent = connectedWallVectorToConnection;
            // The walls' normals are compared with the vectors toward the joint, so each layer
            // list is read in the same direction at the joint whatever the wall's own orientation.
            bool changeConnectedNormal = VectorUtils.IsVectorPointingToSide(connectingWall.GetHostObjectNormal(), normalFromCurrentToConnecting, 0);
            bool changeCurrentNormal = VectorUtils.IsVectorPointingToSide(currentWall.GetHostObjectNormal(), normalFromConnectedToCurrent, 0);

            List<CompoundStructureLayerInfo> layersInConnectingProfile = HostObjectProfileUtilities.GetAllLayers(connectingWall);
            // layersInCurrentWallProfile is built but never read here.
            List<CompoundStructureLayerInfo> layersInCurrentWallProfile = HostObjectProfileUtilities.GetAllLayers(currentWall);
            if (changeConnectedNormal)
                layersInConnectingProfile.Reverse();
            if (changeCurrentNormal)
                layersInCurrentWallProfile.Reverse();

            LayerFunction layersTypeToGet = LayerFunction.All;
            // A core layer is compared against every layer of the connecting wall, while a
            // non-core layer is compared only against non-core layers on one side.
            if (currentWallsLayer.IsInCoreBoundary) {
                layersTypeToGet = LayerFunction.All;
            } else {
                if (currentWallsLayer.IsExteriorFromCore) {
                    // Each reversed normal flips the side once, so two reversals cancel: exterior
                    // plus both flags gives Internal, and exterior with neither gives Internal
                    // too.
                    if (changeCurrentNormal) {
                        layersTypeToGet = changeConnectedNormal ? LayerFunction.Internal : LayerFunction.External;
                    } else {
                        layersTypeToGet = changeConnectedNormal ? LayerFunction.External : LayerFunction.Internal;
                    }
                } else {
                    if (changeCurrentNormal) {
                        layersTypeToGet = changeConnectedNormal ? LayerFunction.External : LayerFunction.Internal;
                    } else {
                        layersTypeToGet = changeConnectedNormal ? LayerFunction.Internal : LayerFunction.External;
                    }
                }
            }
            return FilterLayers(layersInConnectingProfile, layersTypeToGet);
        }

        //Возвращает слои, в соответствии с фильтрацией (по типу слоя):
        //LayerFunction.Internal ( IsInCoreBoundary == false && IsExteriorFromCore == false)
        //LayerFunction.External (ExteriorFromCore == true)
        //если передать LayerFunction.All, то вернет все слои (используется в случае, если слой в ядре и необходимо
        //его сравнить со всеми слоями, попадающийми под проектное ядро ленты).
        private static List<CompoundStructureLayerInfo> FilterLayers(List<CompoundStructureLayerInfo> layers, LayerFunction layersToAnalyze) {
            if (layersToAnalyze == LayerFunction.Internal) {
                return layers.FindAll(x => !x.IsInCoreBoundary && !x.IsExteriorFromCore);
            }
            if (layersToAnalyze == LayerFunction.External) {
                return layers.FindAll(x => !x.IsInCoreBoundary && x.IsExteriorFromCore);
            }
            // All, and any value other than Internal or External, returns the same list instance
            // unfiltered.
            return layers;
        }

        ///<summary>Определяет возможно ли пропустить стену через слой.</summary>
        ///<param name="currentWallsLayer">Слой присоединяемой стены.</param>
        ///<param name="passThroughLayer">Слой присоединенной стены.</param>
        private static bool CanPass(CompoundStructureLayerInfo currentWallsLayer, CompoundStructureLayerInfo passThroughLayer) {
            //если текущий слой в ядре
            //  и с тем, через который проходим,
            //      пускаем только с такой же функцией
            //если текущий слой не в ядре,
            //      то пускаем все
            //если пускаем (передаваемый слой), то далее выбираем обрыв не на слое проходимом, а толлко на том
            //который с той же функцией и непроходимай
            bool canPass = false;
            // A core layer can pass only through core layers whose function number is not above
            // its own; it never passes a non-core layer.
            if (currentWallsLayer.IsInCoreBoundary) {
                if (passThroughLayer.IsInCoreBoundary) {
                    canPass = (int)passThroughLayer.Layer.Function <= (int)currentWallsLayer.Layer.Function;
                }
            } else {
                // A non-core layer passes any layer whose function number is not above its own,
                // whether that layer is in the core or not.
                canPass = (int)passThroughLayer.Layer.Function <= (int)currentWallsLayer.Layer.Function;
            }
            // The result is inverted: true means the wall cannot pass, and the caller stops on
            // that layer.
            return !canPass;
        }
    }
}

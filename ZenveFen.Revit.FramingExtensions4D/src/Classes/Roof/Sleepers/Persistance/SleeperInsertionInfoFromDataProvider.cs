/*
 * Turns an InsertedSleeperData into the SleeperInsertionInfo record kept for persistence, taking
 * identifiers from the host element, the selected face and the sleeper symbol, and wrapping the
 * location curve in a serializable curve.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance
{
    public class SleeperInsertionInfoFromDataProvider : IValueProvider<InsertedSleeperData, SleeperInsertionInfo>
    {
        public SleeperInsertionInfo Provide(InsertedSleeperData insertionData)
        {
            // A missing host model, host element or face leaves RoofGuid or FaceReferenceGuid null
            // instead of throwing.
            var insertionInfo = new SleeperInsertionInfo()
            {
                RoofGuid = insertionData.HostModel?.HostModel?.HostElement?.UniqueId,
                FaceReferenceGuid = insertionData.HostModel?.HostModel?.SelectedFace?.FaceI?.StableReprezentationGuid,
                SleeperSymbolGuid = insertionData.Sleeper.Symbol.UniqueId,
                LC = new SerializableCurveGeneral()
                {
                    SerializableCurve = SerializableCurveFactory.Create(insertionData.LC)
                }

            };

            return insertionInfo;
        }
    }
}

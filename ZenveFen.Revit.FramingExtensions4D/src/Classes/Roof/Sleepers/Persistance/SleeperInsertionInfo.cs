/*
 * Serializable record of one sleeper insertion: roof, face and sleeper symbol identifiers as
 * strings, plus the location curve in serializable form.
 */
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance
{
    public class SleeperInsertionInfo
    {
        public string RoofGuid { get; set; }

        public string FaceReferenceGuid { get; set; }

        public string SleeperSymbolGuid { get; set; }

        public SerializableCurveGeneral LC { get; set; }
    }



}

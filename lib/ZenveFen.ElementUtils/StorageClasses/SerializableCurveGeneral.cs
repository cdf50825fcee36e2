using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// A curve kept in a stored object (written as XML with it): its points, and the curve made
    /// again from them.
    /// </summary>
    public class SerializableCurveGeneral
    {
        public SerializableCurvePoints SerializableCurve { get; set; }

        [XmlIgnore]
        public Curve Curve => SerializableCurve?.ToCurve();
    }
}

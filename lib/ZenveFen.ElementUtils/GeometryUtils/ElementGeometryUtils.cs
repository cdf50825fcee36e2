using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.GeometryUtils
{
    /// <summary>
    /// The geometry of elements: whether it comes from a family instance, and its faces.
    /// </summary>
    public static class ElementGeometryUtils
    {
        /// <summary>
        /// GeometryInstance for an element whose geometry is an instance of its family's geometry,
        /// TwoPointLocationCurve for another element on a location curve, else Other.
        /// </summary>
        public static ElementGeometryType GetElementGeometryType(this Element element)
        {
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry != null && geometry.OfType<GeometryInstance>().Any()) return ElementGeometryType.GeometryInstance;
            if (element.Location is LocationCurve) return ElementGeometryType.TwoPointLocationCurve;
            return ElementGeometryType.Other;
        }

        /// <summary>
        /// The transform from the family's coordinates to the project's; null for an element that
        /// is not an instance.
        /// </summary>
        public static Transform GetInstanceTransform(this Element element)
        {
            return (element as Instance)?.GetTransform();
        }

        /// <summary>
        /// Every face of the solids of the family's geometry, in the family's coordinates.
        /// </summary>
        public static List<Face> GetFacesInstanceAll(this Element element)
        {
            var faces = new List<Face>();
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry == null) return faces;
            foreach (GeometryInstance instance in geometry.OfType<GeometryInstance>())
            {
                foreach (Solid solid in instance.GetSymbolGeometry().OfType<Solid>())
                {
                    foreach (Face face in solid.Faces) faces.Add(face);
                }
            }
            return faces;
        }
    }
}

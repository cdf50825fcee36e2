/*
 * Walks an element's geometry recursively, going into instances and nested geometry elements. It
 * gathers the triangulation vertices of every solid face into one list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.GeometryUtils
{
    /// <summary>
    /// Collects the vertices of the faces of geometry, family instances' geometry where they are placed.
    /// </summary>
    public static class GeometryPointsUtils
    {
        public static List<XYZ> GetAllPointsInGeometry<T>(this List<T> elements) where T : Element
        {
            return elements.SelectMany(e => e.GetAllPointsInGeometry()).ToList();
        }

        public static List<XYZ> GetAllPointsInGeometry(this Element element)
        {
            var points = new List<XYZ>();
            AddPoints(element.get_Geometry(new Options()), points);
            return points;
        }

        public static List<XYZ> GetAllPointsInGeometry(this Face face)
        {
            // Each face is triangulated on its own, so points on edges shared by several faces
            // appear once per face.
            return face.Triangulate().Vertices.ToList();
        }

        private static void AddPoints(IEnumerable<GeometryObject> geometry, List<XYZ> points)
        {
            foreach (var geometryObject in geometry)
            {
                // Only solids add points, and curves, points and other geometry objects are
                // ignored.
                switch (geometryObject)
                {
                    case Solid solid:
                        foreach (Face face in solid.Faces)
                            points.AddRange(face.GetAllPointsInGeometry());
                        break;
                    case GeometryInstance instance:
                        // The instance geometry is already placed where the instance sits, so all
                        // points are in model coordinates.
                        AddPoints(instance.GetInstanceGeometry(), points);
                        break;
                    case GeometryElement nested:
                        AddPoints(nested, points);
                        break;
                }
            }
        }
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Reading the geometry of elements.
    /// </summary>
    public static class GeometryObjectUtils
    {
        /// <summary>
        /// The element's geometry, read with the given options, or, when none are given, with new
        /// options of the application set to compute references, include non-visible objects and
        /// take the detail level as asked, or the view's when a view is given.
        /// </summary>
        public static GeometryElement GetGeometryElement(Element element, Autodesk.Revit.Creation.Application application, Options options, bool computeReferences, bool includeNonVisibleObjects, ViewDetailLevel detailLevel, View view)
        {
            if (options == null)
            {
                options = application.NewGeometryOptions();
                options.ComputeReferences = computeReferences;
                options.IncludeNonVisibleObjects = includeNonVisibleObjects;
                if (view != null)
                    options.View = view;
                else
                    options.DetailLevel = detailLevel;
            }
            return element.get_Geometry(options);
        }
    
        /// <summary>
        /// The lines of the element's geometry; with placed, a family's lines as placed in the
        /// project, otherwise in the family's coordinates.
        /// </summary>
        public static List<Line> GetLinesAll(this Element element, bool placed)
        {
            var lines = new List<Line>();
            AddLines(element?.get_Geometry(new Options()), placed, lines);
            return lines;
        }

        private static void AddLines(GeometryElement geometry, bool placed, List<Line> lines)
        {
            if (geometry == null)
            {
                return;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Line line)
                {
                    lines.Add(line);
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    AddLines(placed ? instance.GetInstanceGeometry() : instance.GetSymbolGeometry(), placed, lines);
                }
            }
        }
    }
}

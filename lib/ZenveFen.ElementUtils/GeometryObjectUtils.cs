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
    }
}

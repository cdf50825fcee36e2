/*
 * Restricts a face measure to an edge list given by the caller instead of the face's own edges.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using System.Collections;
using System.Collections.Generic;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class FilteredFaceEdgesMeasure : FaceMeasure
    {
        private readonly IEnumerable<EdgeWithTransform> _filteredFaceEdges = new List<EdgeWithTransform>();

        /// <summary>
        /// In C#, field initializers run before the base constructor, so during the base Initialize
        /// this override sees the empty list. Initialize runs again once the filtered edges are
        /// set.
        /// </summary>
        public FilteredFaceEdgesMeasure(Autodesk.Revit.DB.Face face, Autodesk.Revit.DB.Transform transform, Autodesk.Revit.DB.XYZ xView, Autodesk.Revit.DB.XYZ yView,
            List<EdgeWithTransform> filteredFaceEdges)
            : base(face, transform, xView, yView)
        {
            _filteredFaceEdges = filteredFaceEdges;
            Initialize();
        }

        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        { 
            return _filteredFaceEdges;          
        }
    }
}

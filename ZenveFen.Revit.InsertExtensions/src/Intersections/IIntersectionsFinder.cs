using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;

namespace ZenveFen.Revit.InsertExtensions.Intersections
{
    /// <summary>
    /// Finds the elements that a host crosses or touches, and where details go on them.
    /// </summary>
    public interface IIntersectionsFinder
    {
        IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>> FindParallelBelowOrAbove();

        Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection();

        Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection(XYZ fromInsertPoint);

        IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double>> FindIntersectionsOnPlane();

        IEnumerable<InsertInfo> FindIntersectionsWithArroundElements();
    }
}

using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
    /// <summary>
    /// For a double-position rule at butt joins: which found joins keep their side, and the direction in
    /// which the detail's face is searched at a join.
    /// </summary>
    public interface IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
    {
        List<ConnectionData> Apply(List<ConnectionData> joins);

        Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider();
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.InsertExtensions.Insertion;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.Interfaces
{
    /// <summary>
    /// Lays out where details go along a host's layout line, arrayed along its array line.
    /// </summary>
    public interface IDetailsLayouter
    {
        IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine);

        IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine);

        IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine, Line arrayLine, Location searchingDirection);
    }
}

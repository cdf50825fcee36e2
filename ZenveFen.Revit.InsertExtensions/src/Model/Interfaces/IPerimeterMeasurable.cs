using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Interfaces
{
    /// <summary>
    /// A host whose details can be laid out around its perimeter (floors, roofs).
    /// </summary>
    public interface IPerimeterMeasurable
    {
        IEnumerable<Line> GetPerimeterLines();
    }
}

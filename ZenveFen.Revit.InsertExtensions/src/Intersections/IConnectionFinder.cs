using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;

namespace ZenveFen.Revit.InsertExtensions.Intersections
{
    /// <summary>
    /// Finds the elements joined to a host: along its sides (T and L joins) and at its ends.
    /// </summary>
    public interface IConnectionFinder
    {
        IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection);

        IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection);
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Validators
{
    /// <summary>
    /// Keeps the positions that lie on the searched side of the host, beyond its centre along the
    /// searching direction.
    /// </summary>
    public class OnSideValidator : IInsertionValidator
    {
        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos)
        {
            return insertInfos.Where(i => i.InsertLocation != null &&
                                          (i.InsertLocation - host.Center).DotProduct(faceSearchingDirection) > 0);
        }
    }
}

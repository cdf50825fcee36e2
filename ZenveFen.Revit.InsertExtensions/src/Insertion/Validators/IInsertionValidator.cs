using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Validators
{
    /// <summary>
    /// Keeps, of the insert positions found on one face of a host, those where a detail may go.
    /// </summary>
    public interface IInsertionValidator
    {
        IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos);
    }
}

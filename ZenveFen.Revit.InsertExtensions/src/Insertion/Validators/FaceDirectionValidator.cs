using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Validators
{
    /// <summary>
    /// Keeps the positions whose face looks the way it was searched for (its normal points to the side of
    /// the searching direction).
    /// </summary>
    public class FaceDirectionValidator : IInsertionValidator
    {
        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos)
        {
            return insertInfos.Where(i => i.InsertFace != null &&
                                          i.InsertFace.GetNormal().DotProduct(faceSearchingDirection) > 0);
        }
    }
}

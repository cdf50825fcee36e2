/*
 * Returns the given insert positions as they are, ignoring the host, the rule and the direction.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Validators
{
    /// <summary>
    /// Keeps every insert position.
    /// </summary>
    public class EmptyValidator : IInsertionValidator
    {
        /// <summary>
        /// As a step inside CompositeAndValidator, it leaves the result of the chain unchanged.
        /// </summary>
        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos)
        {
            return insertInfos;
        }
    }
}

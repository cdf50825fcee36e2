/*
 * Chains insertion validators as a logical AND. The insert positions pass through each validator
 * in array order, and each validator sees only what the ones before it kept.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Validators
{
    /// <summary>
    /// Keeps the insert positions that every one of its validators keeps, running them in turn.
    /// </summary>
    public class CompositeAndValidator : IInsertionValidator
    {
        private readonly IInsertionValidator[] _validators;

        public CompositeAndValidator(params IInsertionValidator[] validators)
        {
            _validators = validators;
        }

        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos)
        {
            // The ToList after each step runs every validator now, once and in order, rather than
            // when the result is enumerated. With no validators, the input sequence comes back as
            // it was.
            return _validators.Aggregate(insertInfos,
                (valid, validator) => validator.GetValidInsertions(host, rule, faceSearchingDirection, valid).ToList());
        }
    }
}

/*
 * Chains join strategies so that each one receives the previous one's output, in enumeration
 * order; with no strategies the input comes back unchanged.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class CompositeJoinRule : IMeasurementJoinStrategy
    {
        private IEnumerable<IMeasurementJoinStrategy> _joinRules;

        public CompositeJoinRule(IEnumerable<IMeasurementJoinStrategy> joinRules)
        {
            _joinRules = joinRules;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var joinedMeasurements = measurements;
            // ToArray makes each strategy's lazy result fully evaluated here, before the next
            // strategy reads it.
            _joinRules.ForEachExt(r => joinedMeasurements = r.JoinMeasurements(joinedMeasurements, wholeSystem).ToArray());
            return joinedMeasurements;
        }
    }
}

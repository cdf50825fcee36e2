/*
 * Narrows the beams this connection cutter handles to those the base selection picks, minus those
 * a companion ends-cutter, built from the same constructor arguments, would pick for the same
 * cutting element.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ModelCustomConnectionBase = ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomConnectionBase;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Alternative cutting mode that cuts beams without the "ends".
    /// Only the main body is cut.
    /// </summary>
    public class CustomConnectionCutterCutWithoutEndsCutter : CustomConnectionCutter
    {
        /// <summary>
        /// Companion cutter given identical inputs; here it is only asked which beams it would
        /// select.
        /// </summary>
        private readonly CustomConnectionCutWithEndsCutter _endCutter;

        public CustomConnectionCutterCutWithoutEndsCutter(ModelCustomConnectionBase customConnection,
            List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut,
            bool useUnCut = false)
            : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
            _endCutter = new CustomConnectionCutWithEndsCutter(customConnection, customConnectionBeams, beamsToCut, useUnCut);
        }

        protected override IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            // ToList enumerates the base selection once, so the ends query and the Except below
            // see the same beams; Except also drops duplicates.
            var baseToCut = base.GetBeamsToCut(beamsToCut, cuttingElement).ToList();
            var endsBeams = _endCutter.GetBeamsToCutPublic(baseToCut, cuttingElement);
            // We exclude those that are cut by _endCutter
            return baseToCut.Except(endsBeams);
        }
    }
}

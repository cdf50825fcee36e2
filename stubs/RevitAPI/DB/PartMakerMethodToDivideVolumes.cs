// Stand-in for Autodesk.Revit.DB.PartMakerMethodToDivideVolumes (Revit API): how a part maker divides its
// parts: the sketch curves, the gap between the divided parts, and the profile of the division edges.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PartMakerMethodToDivideVolumes
    {
        private readonly List<Curve> _sketchCurves;

        internal PartMakerMethodToDivideVolumes(IEnumerable<Curve> sketchCurves)
        {
            _sketchCurves = sketchCurves.ToList();
        }

        /// <summary>The gap between the divided parts; each part stands back from the division line by half of it.</summary>
        public double DivisionGap { get; set; }

        /// <summary>The profile family type that shapes the division edges; invalid for straight edges.</summary>
        public ElementId ProfileType { get; set; } = ElementId.InvalidElementId;

        public PartEdgeConditionOrientation ProfileMatch { get; set; } = PartEdgeConditionOrientation.Normal;

        public bool ProfileFlipAcross { get; set; }

        public bool ProfileFlipAlong { get; set; }

        public IList<ElementId> GetSketchCurves(out IList<Curve> curves)
        {
            curves = _sketchCurves.ToList();
            return new List<ElementId>();
        }
    }
}

/*
 * Copes one brace against the frame members found near its ends, then cuts it against the given
 * noggings the way the brace settings say. A member counts as near when its location curve comes
 * within searchDistance of either end point of the brace's curve.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TotalFrameCutUtils
    {
        /// <summary>
        /// Copes the brace against the frame's members that its ends come within the search
        /// distance of (the other braces and the cut-opening noggings left out), then cuts the
        /// brace and the cut-opening noggings it meets the way the brace settings cut noggings.
        /// </summary>
        public static void CopeBracingWithSearch(Document doc, FamilyInstance brace, double copingDistance, double searchDistance,
            BracingInfo braceSettings, TotalFrame frame, List<FamilyInstance> cutBeams, List<FamilyInstance> braces)
        {
            // A brace without a location curve is left untouched.
            Curve braceCurve = (brace?.Location as LocationCurve)?.Curve;
            if (braceCurve == null)
            {
                return;
            }
            cutBeams = cutBeams ?? new List<FamilyInstance>();
            // The brace itself, the other braces and the noggings to be cut are kept out of the
            // coping search, so those noggings are handled only by the cut step below.
            var leftOut = new HashSet<int>((braces ?? new List<FamilyInstance>()).Concat(cutBeams).Where(x => x != null).Select(x => x.Id.IntegerValue)) { brace.Id.IntegerValue };

            bool NearEnd(FamilyInstance beam)
            {
                Curve curve = (beam.Location as LocationCurve)?.Curve;
                return curve != null && (curve.Distance(braceCurve.GetEndPoint(0)) <= searchDistance || curve.Distance(braceCurve.GetEndPoint(1)) <= searchDistance);
            }

            var against = frame.GetAllFrameBeams(doc, true).Where(x => x != null && !leftOut.Contains(x.Id.IntegerValue) && NearEnd(x)).ToList();
            frame.CopeBeamsNEW(doc, new List<FamilyInstance> { brace }, copingDistance, false, against);

            // A cut type of None, or missing settings, adds no cut.
            foreach (FamilyInstance nogging in cutBeams.Where(x => x != null && x.Id != brace.Id))
            {
                switch (braceSettings?.CutTypeNogging ?? BridgingCutType.None)
                {
                    case BridgingCutType.BridgingElementCutsOtherElements:
                        AddCut(doc, nogging, brace);
                        break;
                    case BridgingCutType.OtherElementsCutsBridgingElement:
                        AddCut(doc, brace, nogging);
                        break;
                }
            }
        }

        /// <summary>
        /// A cut is added only when the cutting member can cut the other and no cut between them
        /// exists yet, so repeated calls add nothing.
        /// </summary>
        private static void AddCut(Document doc, Element toBeCut, Element cutting)
        {
            if (SolidSolidCutUtils.CanElementCutElement(cutting, toBeCut, out _) && !SolidSolidCutUtils.CutExistsBetweenElements(toBeCut, cutting, out _))
            {
                SolidSolidCutUtils.AddCutBetweenSolids(doc, toBeCut, cutting);
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    /// <summary>
    /// Cuts a beam by the beams whose ends run into it: each of the given beams that meets it (their
    /// boxes touch) and can cut it takes its part away.
    /// </summary>
    public class CutBeamsWithBeamEndsCutter : ICutBeamsWithBeamEndCutter
    {
        private const double MeetTolerance = 1e-6;

        public bool Cut<T>(T beam, IEnumerable<T> beamsInBBox) where T : Element
        {
            var box = beam?.get_BoundingBox(null);
            if (box == null)
            {
                return false;
            }

            var isCut = false;
            foreach (var other in (beamsInBBox ?? Enumerable.Empty<T>()).Where(x => x != null && x.Id != beam.Id))
            {
                var otherBox = other.get_BoundingBox(null);
                if (otherBox == null || !Meet(box, otherBox) || !SolidSolidCutUtils.CanElementCutElement(other, beam, out _) ||
                    SolidSolidCutUtils.CutExistsBetweenElements(beam, other, out _))
                {
                    continue;
                }

                SolidSolidCutUtils.AddCutBetweenSolids(beam.Document, beam, other);
                isCut = true;
            }

            return isCut;
        }

        private static bool Meet(BoundingBoxXYZ a, BoundingBoxXYZ b)
        {
            return a.Min.X <= b.Max.X + MeetTolerance && b.Min.X <= a.Max.X + MeetTolerance
                   && a.Min.Y <= b.Max.Y + MeetTolerance && b.Min.Y <= a.Max.Y + MeetTolerance
                   && a.Min.Z <= b.Max.Z + MeetTolerance && b.Min.Z <= a.Max.Z + MeetTolerance;
        }
    }
}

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
            return new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), MeetTolerance);
        }
    }
}

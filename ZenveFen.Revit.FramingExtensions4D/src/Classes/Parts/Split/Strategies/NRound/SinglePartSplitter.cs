/*
 * Performs one Revit part division. Each call creates a new sketch plane normal to the frame
 * through the host origin. It then divides the single given part by the splitting curves with
 * duplicates removed, regenerates the document, and returns the resulting PartMaker, or null if
 * any step throws.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.ElementUtils;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
    public class SinglePartSplitter : IPartSplitter
    {
        private readonly Document _doc;
        private readonly Plane _partPlane;

        public SinglePartSplitter(FramingHost frameHost)
        {
            _doc = frameHost.Document;
            _partPlane = PlaneUtils.NewPlane(frameHost.Fv.Normal, HostObjectUtilities.GetHostObjectOrigin(frameHost.ParentHost));
        }

        public PartMaker Split(Part part, List<SplittingCurve> splitCurves)
        {
            PartMaker dividedPartMaker = null;
            try
            {
                IList<ElementId> idsToDelete = new List<ElementId>();

                var sketchPlane = SketchPlane.Create(_doc, _partPlane);
                // The empty list fills the intersecting-references argument of DivideParts, so
                // only the sketched curves divide the part.
                dividedPartMaker = PartUtils.DivideParts(_doc, new List<ElementId>() { part.Id }, idsToDelete, GetDivisionCurves(splitCurves), sketchPlane.Id);

                // Regenerating here lets callers query the new child parts straight after the
                // call.
                DocumentRefreshUtils.RegenerateDocument(_doc);
            }
            catch
            {
            }

            return dividedPartMaker;
        }

        /// <summary>
        /// Duplicates are judged by CurveComparer, so equal curves that were added twice, for
        /// example by two branches of a split round, reach DivideParts only once.
        /// </summary>
        private static List<Curve> GetDivisionCurves(List<SplittingCurve> verticalDivisionCurvesBelongingToBounds)
        {
            return verticalDivisionCurvesBelongingToBounds.Select(x => x.SplitCurve).DistinctByExt(x => x, new CurveComparer()).ToList();
        }
    }
}

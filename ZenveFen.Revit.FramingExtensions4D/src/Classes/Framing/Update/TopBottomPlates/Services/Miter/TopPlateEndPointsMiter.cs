/*
 * Sets the end-cut planes for a wall frame's top plates. The left and right segment groups are
 * joined into one run, the base class mitres shared end points and squares the outer ends, then a
 * mitre chosen by plate type is applied and, when top corner ridges are enabled, a stepped-ridge
 * cut follows.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class TopPlateEndPointsMiter : PlatesEndPointMiterBase
    {
        /// <summary>
        /// Held only to pass to the stepped-ridge step.
        /// </summary>
        private readonly Document _doc;

        public TopPlateEndPointsMiter(TotalFrame frame, Document doc) : base(frame)
        {
            _doc = doc;
        }


        public void FillPlanes(LeftProfileSegmentGroup<TopProfileSegment> leftSegments,
            RightProfileSegmentGroup<TopProfileSegment> rightSegments, StudType plateType)
        {
            // An exception in any step silently stops the later ones, leaving the planes already
            // set on the segments in place.
            try
            {
                // The frame-wide top slope setting is passed as the fallback to every step below.
                var fallbackRotateBySlope = _frameToMiter.IsTopRotateBySlope();

                // The shared-point mitres are set first, so the plate-type mitre and the ridge
                // step below can refine them.
                var topSegments = GetSegmentsInSequence(leftSegments, rightSegments);

                EndPointToEndPointMiter(topSegments, fallbackRotateBySlope); 

                var factory = PlateMiterFactory.Create(_frameToMiter, plateType);
                factory.Miter(topSegments, fallbackRotateBySlope);

                // Stepped ridge corners are handled last, cutting perpendicular to the ridge over
                // the planes already set.
                if (_frameToMiter.GetDefaultFrameInfo().RidgeSettings.IsTopCornerRidges())
                {
                    var topRidges = new MiterToSteppedRidge(_frameToMiter, _frameToMiter.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge, _doc, StudType.TopStud);
                    topRidges.FillPlanesHorInPerpendicularToRidge(topSegments, fallbackRotateBySlope);
                }
            }
            catch
            {
            }
        }
    }
}

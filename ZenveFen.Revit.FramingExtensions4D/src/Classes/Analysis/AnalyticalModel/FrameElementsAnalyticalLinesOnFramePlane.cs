/*
 * Moves the analytical curves of a frame's beams onto the frame's datum plane.
 * SetAnalyticalCurvesOnFramePlane does nothing if the frame, plane or document is missing;
 * otherwise it visits each beam of the frame. For a single-curve analytical model it projects the
 * curve onto the plane and offsets the whole model by the shift between the two midpoints. A
 * failure on one beam is swallowed, so the remaining beams are still processed.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.AnalyticalModel
{
    /// <summary>
    /// If analytical model is separated from pushed frame a analytical curve is set on middle of the pushed frame.
    /// </summary>
    public class FrameElementsAnalyticalLinesOnFramePlane
    {
        private readonly TotalFrame _frame;
        private readonly FrameDatumPlane _frameDatumPlane;
        private readonly Document _doc;

        public FrameElementsAnalyticalLinesOnFramePlane(TotalFrame frame, FrameDatumPlane frameDatumPlane, Document doc)
        {
            _frame = frame;
            _frameDatumPlane = frameDatumPlane;
            _doc = doc;
        }

        public void SetAnalyticalCurvesOnFramePlane()
        {
            if (_frame == null || _doc == null || _frameDatumPlane == null)
            {
                return;
            }

            List<FamilyInstance> beams = _frame.GetAllFrameBeams(_doc);

            foreach (var beam in beams)
            {
                OffsetAnalyticalCurveToFrameCenterIfNeeded(beam);
            }
        }

        /// <summary>
        /// Only the midpoint shift is applied, so a curve at an angle to the plane is moved, not
        /// turned. Example: a midpoint at (0, 0, 1) projected to (0, 0, 0) gives an offset of (0,
        /// 0, -1).
        /// </summary>
        private void OffsetAnalyticalCurveToFrameCenterIfNeeded(FamilyInstance beam)
        {
            try
            {
                Autodesk.Revit.DB.Structure.AnalyticalModel am = beam.GetAnalyticalModel();

                if (am != null && am.IsSingleCurve())
                {
                    Curve ogCurve = am.GetCurve();
                    Curve projected = _frameDatumPlane.PushCurveOnPlane(ogCurve);

                    var transformXyz = projected.GetMiddlePointOfCurve() - ogCurve.GetMiddlePointOfCurve();

                    // A beam whose curve already lies on the plane gets no offset written.
                    if (!transformXyz.IsTwoPointsEqual(XYZ.Zero))
                    {
                        am.SetOffset(AnalyticalElementSelector.Whole, transformXyz);
                    }
                }

            }
            catch
            {
               
            }
        }
    }    
}

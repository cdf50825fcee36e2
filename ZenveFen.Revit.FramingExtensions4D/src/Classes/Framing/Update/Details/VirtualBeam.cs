/*
 * Wraps a beam FamilyInstance together with a curve obtained once at construction, so later
 * queries read that stored curve rather than the element's live location. Start point and
 * direction come from LocationCurve, while B, H and facing orientation are read from the beam
 * itself on every call.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
   public class VirtualBeam
      {

      public FamilyInstance Beam { get; set; }

      public Curve LocationCurve { get; set; }

      public VirtualBeam(FamilyInstance beam)
         {
         Beam = beam;
         // LocationCurve has a public setter, so callers can replace it; the start point and
         // vector then follow the new curve.
         LocationCurve = LocationUtils.GetLocationCurveCurveAsCopy(beam);
         }

      public XYZ GetStartPoint()
         {
         // Index 0 asks CurveUtils for the curve's first end point.
         return CurveUtils.GetEndPoint(LocationCurve, 0);
         }

      public XYZ GetVectorOfLocationCurve()
         {
         return VectorUtils.GetVectorOfCurve(LocationCurve);
         }

      public double GetB()
         {
         return FramingBeamUtils.GetB(Beam);
         }

      public double GetH()
         {
         return FramingBeamUtils.GetH(Beam);
         }
      public XYZ GetFacingOrientation()
         {
         return FaceUtils.GetFacingOrientation(Beam);
         }
      }
   }

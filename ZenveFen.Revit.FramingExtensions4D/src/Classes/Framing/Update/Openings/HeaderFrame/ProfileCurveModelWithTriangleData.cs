/*
 * Extends ProfileCurveModel with two flags that mark whether the start and the end lie in a
 * triangle. The constructor only passes the four curve lists to the base, and both flags start as
 * false.
 */
using System.Collections.Generic;
using ZenveFen.Geometry.DataClasses;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
  public class ProfileCurveModelWithTriangleData : ProfileCurveModel
  {
    public bool StartIsInTriangle;

    public bool EndIsInTriangle;

    public ProfileCurveModelWithTriangleData(
      List<Curve> bottomCurves,
      List<Curve> leftSideCurves,
      List<Curve> rightSideCurves,
      List<Curve> topCurves) : base(bottomCurves, leftSideCurves, rightSideCurves, topCurves)
    {
    }
  }
}

/*
 * Geometric limits derived from a girder's side beams by RidgeBoundaryProvider: a top line, top
 * elevation, maximum vertical and horizontal distances, and four bounding planes.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

public class RidgeBoundary
{
    public Curve L { get; set; }
    public double Elevation { get; set; }
    public double MaxVerticalDistFromTop { get; set; }
    public double MaxHorizontalDistFromEnd { get; set; }
    public Plane TopPlane { get; set; }
    public Plane BottomPlane { get; set; }
    public Plane StartPlane { get; set; }
    public Plane EndPlane { get; set; }
}

/*
 * Holds connection flags to the neighbouring profile curves and the original vertical planes at a
 * curve's start and end points.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

public class ProfileCurvesJoins
{
    public bool IsThisAndNextConnected;
    public bool IsThisAndPreviousConnected;
    public Plane OriginalStartPointVerticalPlane;
    public Plane OriginalEndPointVerticalPlane;
}

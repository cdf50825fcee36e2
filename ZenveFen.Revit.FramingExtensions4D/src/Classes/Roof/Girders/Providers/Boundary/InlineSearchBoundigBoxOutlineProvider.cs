/*
 * Builds a search Outline for a beam element from its location curve's endpoints pushed out by
 * half the section width and height along the beam's position vectors. Returns null when no
 * position vectors are computed or any step throws.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;

public class InlineSearchBoundigBoxOutlineProvider : IValueProvider<Element, Outline>
{
    private DocumentContainer _docH;
    private IPositionVectorsCalculator _pvCalculator;

    public InlineSearchBoundigBoxOutlineProvider(DocumentContainer docH)
    {
        _docH = docH;
        _pvCalculator = new BeamPositionVectorsCalculator();
    }

    public Outline Provide(Element item)
    {
        try
        {
            PositionVectors pv = _pvCalculator.Calculate(item, Transform.Identity);
            if (pv != null)
            {
                Curve cl = LocationUtils.GetLocationCurveCurveAsCopy(item);
                XYZ start = cl.GetEndPoint(0);
                XYZ end = cl.GetEndPoint(1);

                cl = cl.LenthenCurve(10000, 10000);

                // Half sizes are used so each corner moves half a section from the curve: a B of
                // 0.4 and an H of 0.6 give offsets of 0.2 and 0.3.
                double widthDouble = BeamUtils.GetB(item) / 2.0;
                double heightDouble = BeamUtils.GetH(item) / 2.0;

                start = start + (pv.TableSide * widthDouble) + (pv.FenceSide * heightDouble);
                end = end + (pv.TopSide * widthDouble) + (pv.FenceSideOp * heightDouble);

                // The offset points need not be ordered per axis, so FixBBoxMinMax is applied
                // before they become the Outline's minimum and maximum corners.
                BoundingBoxUtils.FixBBoxMinMax(ref start, ref end);
                return new Outline(start, end);
            }
        }
        catch { }
        return null;
    }
}

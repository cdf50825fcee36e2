/*
 * Computes an axis-aligned search Outline around a beam element: the location curve's start is
 * shifted by half width along TableSide and half height along FenceSide, its end by half width
 * along TopSide and half height along FenceSideOp, and the two points become the corners. Any
 * failure, including missing position vectors, gives null.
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

public class SearchBoundigBoxOutlineProvider : IValueProvider<Element, Outline>
{
    private DocumentContainer _docH;
    private IPositionVectorsCalculator _pvCalculator;

    public SearchBoundigBoxOutlineProvider(DocumentContainer docH)
    {
        _docH = docH;
        _pvCalculator = new BeamPositionVectorsCalculator();
    }

    public Outline Provide(Element item)
    {
        try
        {
            // Vectors are computed with an identity transform; a null result skips straight to
            // returning null.
            PositionVectors pv = _pvCalculator.Calculate(item, Transform.Identity);
            if (pv != null)
            {
                Curve cl = LocationUtils.GetLocationCurveCurveAsCopy(item);
                XYZ start = cl.GetEndPoint(0);
                XYZ end = cl.GetEndPoint(1);

                double widthDouble = BeamUtils.GetB(item) / 2.0;
                double heightDouble = BeamUtils.GetH(item) / 2.0;

                start = start + (pv.TableSide * widthDouble) + (pv.FenceSide * heightDouble);
                end = end + (pv.TopSide * widthDouble) + (pv.FenceSideOp * heightDouble);

                BoundingBoxUtils.FixBBoxMinMax(ref start, ref end);
                return new Outline(start, end);
            }
        }
        catch { }
        return null;
    }
}

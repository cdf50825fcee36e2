using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CurtainWall
{
    /// <summary>
    /// The outline of a curtain wall in its own plane: its location curve at the bottom and at the
    /// top of the wall, joined by plumb lines at both ends.
    /// </summary>
    public class CurtainWallProfileCurveModelCalculator
    {
        private const double Tolerance = 1e-6;
        private readonly FramingHost _frameHost;
        private readonly FrameDatumPlane _datumPlane;
        private readonly TotalFrame _frame;

        public CurtainWallProfileCurveModelCalculator(FramingHost frameHost, FrameDatumPlane datumPlane, TotalFrame frame)
        {
            _frameHost = frameHost;
            _datumPlane = datumPlane;
            _frame = frame;
        }

        /// <summary>
        /// Whether a vertical line of the curtain grid does not reach from the bottom to the top of
        /// the wall's outline where it stands: it is no stud then, but a short one.
        /// </summary>
        public bool IsAtLeastOneVerticalNotStud => GetGridLines(true).Any(line =>
        {
            List<XYZ> ends = CrossOutline(line, _datumPlane.BottomToTop);
            if (ends.Count < 2)
            {
                return true;
            }
            double Along(XYZ p) => p.DotProduct(_datumPlane.BottomToTop);
            double low = System.Math.Min(Along(line.GetEndPoint(0)), Along(line.GetEndPoint(1)));
            double high = System.Math.Max(Along(line.GetEndPoint(0)), Along(line.GetEndPoint(1)));
            return low > Along(ends.First()) + Tolerance || high < Along(ends.Last()) - Tolerance;
        });

        /// <summary>
        /// The studs of the curtain wall: one on each vertical line of its grid, laid on the frame's
        /// plane from the bottom to the top of the wall's outline, in the left group; the right
        /// group stays empty.
        /// </summary>
        public void GetVerticalSegmentGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup, out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
        {
            leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left);
            rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right);
            int number = 0;
            foreach (Curve line in GetGridLines(true))
            {
                List<XYZ> ends = CrossOutline(line, _datumPlane.BottomToTop);
                if (ends.Count >= 2)
                {
                    leftVerticalSegmentGroup.Segments.Add(new VerticalFrameSegment(Line.CreateBound(ends.First(), ends.Last()), number++, FrameSide.Left));
                }
            }
        }

        /// <summary>
        /// The noggings of the curtain wall: one on each horizontal line of its grid, laid on the
        /// frame's plane across the wall's outline.
        /// </summary>
        public List<HorizontalFrameSegment> GetHorizontalNoggings()
        {
            var noggings = new List<HorizontalFrameSegment>();
            int number = 0;
            XYZ leftToRight = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            foreach (Curve line in GetGridLines(false))
            {
                List<XYZ> ends = CrossOutline(line, leftToRight);
                if (ends.Count >= 2)
                {
                    noggings.Add(new HorizontalFrameSegment(Line.CreateBound(ends.First(), ends.Last()), number++, FrameSide.Undefined));
                }
            }
            return noggings;
        }

        /// <summary>
        /// A curtain wall whose grid has no vertical lines gets no studs at its ends: both ends are
        /// given no join and no members.
        /// </summary>
        public void SetWallSideToZeroIfNoCurtainLines(List<EndFrameSegment> sideSegments)
        {
            if (GetGridLines(true).Any() || sideSegments == null)
            {
                return;
            }
            foreach (EndFrameSegment side in sideSegments.Where(x => x != null))
            {
                side.EndType = FrameEndType._0Y0X;
                side.ConnectionConfig?.CustomConnection?.NullifyBeamCount();
            }
        }

        /// <summary>
        /// Whether the noggings taken from the curtain wall come in a second row too: the frame's
        /// noggings from the wall fill their second array.
        /// </summary>
        public static bool IsDoubleCurtainNoggings(TotalFrame frame)
        {
            return frame?.GetNoggingManagers().Any(x => x.IsNoggingsFromExternalSource &&
                x.Settings?.Settings?.Array2 != null && x.Settings.Settings.Array2.ArrayDirection != ArrayFromTopBottom.None) == true;
        }

        /// <summary>The lines of the wall's curtain grid (vertical or horizontal) laid on the frame's plane, in order along the frame.</summary>
        private List<Curve> GetGridLines(bool vertical)
        {
            CurtainGrid grid = (_frameHost?.ParentHost as Wall)?.CurtainGrid;
            if (grid == null)
            {
                return new List<Curve>();
            }
            XYZ order = vertical ? _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ() : _datumPlane.BottomToTop;
            return (vertical ? grid.GetVGridLineIds() : grid.GetUGridLineIds())
                .Select(x => (_frameHost.Document.GetElement(x) as CurtainGridLine)?.FullCurve)
                .Where(x => x != null)
                .Select(x => _datumPlane.PushCurveOnPlane(x))
                .OrderBy(x => x.Evaluate(0.5, true).DotProduct(order))
                .ToList();
        }

        /// <summary>Where the line through the middle of the curve, along the direction, crosses the wall's outline, in order along it.</summary>
        private List<XYZ> CrossOutline(Curve curve, XYZ direction)
        {
            var outline = CalculateProfile(_frameHost.ParentHost).Cast<Curve>().Select(x => _datumPlane.PushCurveOnPlane(x)).ToList();
            return new IntersectManager(outline, _datumPlane).Intersect(Line.CreateUnbound(curve.Evaluate(0.5, true), direction))
                .OrderBy(x => x.DotProduct(direction))
                .ToList();
        }

        /// <summary>
        /// The closed outline (bottom, end side, top, start side); empty when the wall has no
        /// location curve or no extent.
        /// </summary>
        public static CurveArray CalculateProfile(Element curtainWall)
        {
            var profile = new CurveArray();
            Curve location = (curtainWall?.Location as LocationCurve)?.Curve;
            BoundingBoxXYZ box = curtainWall?.get_BoundingBox(null);
            if (location == null || box == null || box.Max.Z - box.Min.Z <= 0)
            {
                return profile;
            }
            double z = location.GetEndPoint(0).Z;
            Curve bottom = location.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * (box.Min.Z - z)));
            Curve top = location.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * (box.Max.Z - z))).CreateReversed();
            profile.Append(bottom);
            profile.Append(Line.CreateBound(bottom.GetEndPoint(1), top.GetEndPoint(0)));
            profile.Append(top);
            profile.Append(Line.CreateBound(top.GetEndPoint(1), bottom.GetEndPoint(0)));
            return profile;
        }
    }
}

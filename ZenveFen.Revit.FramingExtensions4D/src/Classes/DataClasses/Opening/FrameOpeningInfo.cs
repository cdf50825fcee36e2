using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Where an opening stands in the frame: the element (or the outline of the host's profile)
    /// it comes from, the middle of its bottom edge, its width and height, the outline found in
    /// the layer when it is not a rectangle, the offsets of the frame around it, and whether the
    /// frame can be reached above and below it.
    /// </summary>
    public class FrameOpeningInfo
    {
        private const double Tolerance = 1e-6;

        public FrameOpeningInfo()
        {
        }

        /// <summary>The UniqueId of the opening's element (or the id given to an outline of the profile).</summary>
        public string OpeningUID { get; set; }

        /// <summary>The middle of the bottom edge of the opening.</summary>
        public ZenveFen.Revit.Extentions.Serialization.XYZ LocationPoint { get; set; }

        /// <summary>The middle of the top edge, as SetTopPoint last put it.</summary>
        public ZenveFen.Revit.Extentions.Serialization.XYZ TopPoint { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public BuiltInCategory CategoryOfOpening { get; set; } = BuiltInCategory.INVALID;

        /// <summary>The opening was found as a hole of the host's profile, not from an element.</summary>
        public bool IsOpeningFromProfile { get; set; }

        public bool IsTopValid { get; set; } = true;

        public bool IsBottomValid { get; set; } = true;

        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();

        public OpeningExtensionInfo ExtensionInfo { get; set; } = new OpeningExtensionInfo();

        /// <summary>The outline in the layer; found again each time the frame is read, not stored.</summary>
        [XmlIgnore]
        public ProfileCurveModel ProfileOfOpening { get; set; }

        [XmlIgnore]
        public Analysis.Profile.ExtendedOutline ExtendeOutline { get; set; }

        [XmlIgnore]
        public SkylightOpeningData SkylightOpeningInfo { get; set; }

        public Element GetOpening(Document doc)
        {
            return doc == null || string.IsNullOrEmpty(OpeningUID) ? null : doc.GetElement(OpeningUID);
        }

        /// <summary>The middle of the top edge: the location point raised by the height.</summary>
        public void SetTopPoint(XYZ bottomToTop)
        {
            XYZ location = LocationPoint?.GetXYZ();
            if (location != null && bottomToTop != null)
            {
                TopPoint = new ZenveFen.Revit.Extentions.Serialization.XYZ(location + bottomToTop.Normalize() * Height);
            }
        }

        /// <summary>A point on the middle line of the opening, heightRatio of its height above the bottom.</summary>
        public XYZ GetCenterPoint(FrameVectorBase fv, double heightRatio = 0.5)
        {
            return LocationPoint?.GetXYZ() + fv.BottomToTop * (Height * heightRatio);
        }

        #region Edges

        /// <summary>The left edge of the rectangle of the width and height, bottom to top.</summary>
        public Line GetLeftLineFromWitdthHeight(FrameVectorBase fv)
        {
            XYZ bottom = LocationPoint?.GetXYZ() - fv.LeftToRight * (Width / 2);
            return MakeLine(bottom, bottom + fv.BottomToTop * Height);
        }

        public Line GetRightLineFromWidthHeight(FrameVectorBase fv)
        {
            XYZ bottom = LocationPoint?.GetXYZ() + fv.LeftToRight * (Width / 2);
            return MakeLine(bottom, bottom + fv.BottomToTop * Height);
        }

        /// <summary>The top edge, left to right: from the outline's top curves, else from the rectangle.</summary>
        public Line GetTopLine(FrameVectorBase fv)
        {
            Line fromProfile = SpanOf(ProfileOfOpening?.TopCurves, fv.LeftToRight);
            if (fromProfile != null)
            {
                return fromProfile;
            }
            XYZ top = LocationPoint?.GetXYZ() + fv.BottomToTop * Height;
            return MakeLine(top - fv.LeftToRight * (Width / 2), top + fv.LeftToRight * (Width / 2));
        }

        public Line GetBottomLine(FrameVectorBase fv)
        {
            Line fromProfile = SpanOf(ProfileOfOpening?.BottomCurves, fv.LeftToRight);
            if (fromProfile != null)
            {
                return fromProfile;
            }
            XYZ bottom = LocationPoint?.GetXYZ();
            return MakeLine(bottom - fv.LeftToRight * (Width / 2), bottom + fv.LeftToRight * (Width / 2));
        }

        /// <summary>
        /// The left edge, bottom to top, moved out by the left offset (includeSideOffsets) and
        /// lengthened by the bottom and top offsets of the opening (includeTopBottomOffsets).
        /// </summary>
        public Line GetLeftCurveWithOpeningOffset(FrameVectorBase fv, FrameOpening fOpening, bool includeSideOffsets, bool includeTopBottomOffsets)
        {
            return GetSideCurveWithOffsets(fv, fOpening, Frame.FrameSide.Left, includeSideOffsets, includeTopBottomOffsets);
        }

        public Line GetRightCurveWithOpeningOffset(FrameVectorBase fv, FrameOpening fOpening, bool includeSideOffsets, bool includeTopBottomOffsets)
        {
            return GetSideCurveWithOffsets(fv, fOpening, Frame.FrameSide.Right, includeSideOffsets, includeTopBottomOffsets);
        }

        private Line GetSideCurveWithOffsets(FrameVectorBase fv, FrameOpening fOpening, Frame.FrameSide side, bool includeSideOffsets, bool includeTopBottomOffsets)
        {
            Line bottom = GetBottomLine(fv);
            Line top = GetTopLine(fv);
            if (bottom == null || top == null)
            {
                return null;
            }
            int end = side == Frame.FrameSide.Left ? 0 : 1;
            XYZ outwards = side == Frame.FrameSide.Left ? fv.LeftToRight.Negate() : fv.LeftToRight;
            XYZ start = bottom.GetEndPoint(end);
            XYZ finish = top.GetEndPoint(end);
            // The side is the outer of the two edge points, carried along the whole height.
            double startOut = (start - finish).DotProduct(outwards);
            if (startOut > 0)
            {
                finish += outwards * startOut;
            }
            else
            {
                start -= outwards * startOut;
            }
            if (includeSideOffsets)
            {
                double sideOffset = OffsetInfo?.GetOffsetBySide(side) ?? 0;
                start += outwards * sideOffset;
                finish += outwards * sideOffset;
            }
            if (includeTopBottomOffsets)
            {
                start -= fv.BottomToTop * (fOpening?.GetBottomOffset() ?? OffsetInfo?.BottomOffset ?? 0);
                finish += fv.BottomToTop * (fOpening?.GetTopOffset() ?? OffsetInfo?.TopOffset ?? 0);
            }
            return MakeLine(start, finish);
        }

        /// <summary>The top edge raised by the top offset and widened by both side offsets.</summary>
        public Line GetTopCurveWithBothOpeningOffsets(FrameVectorBase fv, FrameOpening fOpening)
        {
            return GetTopBottomWithOffsets(GetTopLine(fv), fv, fv.BottomToTop * (fOpening?.GetTopOffset() ?? OffsetInfo?.TopOffset ?? 0));
        }

        /// <summary>The bottom edge lowered by the bottom offset and widened by both side offsets.</summary>
        public Line GetBottomCurveWithBothOpeningOffsets(FrameVectorBase fv, FrameOpening fOpening)
        {
            return GetTopBottomWithOffsets(GetBottomLine(fv), fv, fv.BottomToTop.Negate() * (fOpening?.GetBottomOffset() ?? OffsetInfo?.BottomOffset ?? 0));
        }

        private Line GetTopBottomWithOffsets(Line line, FrameVectorBase fv, XYZ move)
        {
            if (line == null)
            {
                return null;
            }
            XYZ start = line.GetEndPoint(0) + move - fv.LeftToRight * (OffsetInfo?.LeftOffset ?? 0);
            XYZ end = line.GetEndPoint(1) + move + fv.LeftToRight * (OffsetInfo?.RightOffset ?? 0);
            return MakeLine(start, end);
        }

        /// <summary>
        /// The outline of the opening grown by the offsets around it: the outline found in the
        /// layer (with a sloped top or bottom kept sloped when asked), else the rectangle; the top
        /// raised by topOffset and the bottom lowered by bottomOffset, the sides moved out by the
        /// side offsets.
        /// </summary>
        public ProfileCurveModel GetOffsetedProfileCurveModelOfOpening(FrameOpening fOpening, FrameVectorBase fv, bool useProfile,
            double topOffset, double bottomOffset, bool keepBottomSloped = true, bool keepTopSloped = true)
        {
            XYZ left = fv.LeftToRight.Negate() * (OffsetInfo?.LeftOffset ?? 0);
            XYZ right = fv.LeftToRight * (OffsetInfo?.RightOffset ?? 0);
            XYZ up = fv.BottomToTop * topOffset;
            XYZ down = fv.BottomToTop.Negate() * bottomOffset;

            List<Curve> tops = useProfile && keepTopSloped && ProfileOfOpening?.TopCurves?.Count > 0
                ? ProfileOfOpening.TopCurves.Select(x => x.CreateTransformed(Transform.CreateTranslation(up))).ToList()
                : new List<Curve> { Moved(GetTopLine(fv), up) };
            List<Curve> bottoms = useProfile && keepBottomSloped && ProfileOfOpening?.BottomCurves?.Count > 0
                ? ProfileOfOpening.BottomCurves.Select(x => x.CreateTransformed(Transform.CreateTranslation(down))).ToList()
                : new List<Curve> { Moved(GetBottomLine(fv), down) };

            tops = tops.Where(x => x != null).Select(x => WidenAlong(x, fv.LeftToRight, left, right)).ToList();
            bottoms = bottoms.Where(x => x != null).Select(x => WidenAlong(x, fv.LeftToRight, left, right)).ToList();
            if (tops.Count == 0 || bottoms.Count == 0)
            {
                return null;
            }
            XYZ bottomLeft = EndAlong(bottoms, fv.LeftToRight, false);
            XYZ bottomRight = EndAlong(bottoms, fv.LeftToRight, true);
            XYZ topLeft = EndAlong(tops, fv.LeftToRight, false);
            XYZ topRight = EndAlong(tops, fv.LeftToRight, true);
            var lefts = new List<Curve>();
            var rights = new List<Curve>();
            Line leftLine = MakeLine(bottomLeft, topLeft);
            Line rightLine = MakeLine(bottomRight, topRight);
            if (leftLine != null) lefts.Add(leftLine);
            if (rightLine != null) rights.Add(rightLine);
            return new ProfileCurveModel(bottoms, lefts, rights, tops);
        }

        private static Curve WidenAlong(Curve curve, XYZ leftToRight, XYZ left, XYZ right)
        {
            if (!(curve is Line line) || (left.IsZeroLength() && right.IsZeroLength()))
            {
                return curve;
            }
            XYZ a = line.GetEndPoint(0);
            XYZ b = line.GetEndPoint(1);
            bool aIsLeft = (b - a).DotProduct(leftToRight) >= 0;
            XYZ newA = a + (aIsLeft ? left : right);
            XYZ newB = b + (aIsLeft ? right : left);
            return MakeLine(newA, newB) ?? curve;
        }

        private static Line Moved(Line line, XYZ move)
        {
            return line == null ? null : MakeLine(line.GetEndPoint(0) + move, line.GetEndPoint(1) + move);
        }

        private static XYZ EndAlong(IEnumerable<Curve> curves, XYZ direction, bool last)
        {
            var points = curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) });
            return last ? points.OrderBy(x => x.DotProduct(direction)).Last() : points.OrderBy(x => x.DotProduct(direction)).First();
        }

        private static Line SpanOf(List<Curve> curves, XYZ leftToRight)
        {
            if (curves == null || curves.Count == 0)
            {
                return null;
            }
            var valid = curves.Where(x => x != null).ToList();
            if (valid.Count == 0)
            {
                return null;
            }
            return MakeLine(EndAlong(valid, leftToRight, false), EndAlong(valid, leftToRight, true));
        }

        private static Line MakeLine(XYZ start, XYZ end)
        {
            if (start == null || end == null || start.DistanceTo(end) < Tolerance)
            {
                return null;
            }
            return Line.CreateBound(start, end);
        }

        #endregion

        #region Shape

        /// <summary>Whether the top of the outline is not square to the frame's bottom-to-top.</summary>
        public bool OpeningTopIsSloped(FrameVectorBase fv)
        {
            return IsSloped(ProfileOfOpening?.TopCurves, fv);
        }

        public bool OpeningBottomIsSloped(FrameVectorBase fv)
        {
            return IsSloped(ProfileOfOpening?.BottomCurves, fv);
        }

        private static bool IsSloped(List<Curve> curves, FrameVectorBase fv)
        {
            return curves != null && curves.Any(x => x != null && Math.Abs((x.GetEndPoint(1) - x.GetEndPoint(0)).Normalize().DotProduct(fv.BottomToTop)) > Tolerance);
        }

        /// <summary>A header of one straight sloped line (a top that is a single sloped line).</summary>
        public bool IsHeaderSlopedAndSingleLine(FrameVectorBase fv)
        {
            return ProfileOfOpening?.TopCurves?.Count == 1 && ProfileOfOpening.TopCurves[0] is Line && OpeningTopIsSloped(fv);
        }

        public bool IsSillSlopedAndSingleLine(FrameVectorBase fv)
        {
            return ProfileOfOpening?.BottomCurves?.Count == 1 && ProfileOfOpening.BottomCurves[0] is Line && OpeningBottomIsSloped(fv);
        }

        /// <summary>
        /// Whether the opening's size is its element's width: the outline found in the layer is
        /// not narrower than the width (the element cuts the whole width it states).
        /// </summary>
        public bool WidthParameterDrivesOpeningSize(FrameVectorBase fv)
        {
            if (ProfileOfOpening == null || LocationPoint == null || Width <= Tolerance)
            {
                return LocationPoint != null && Width > Tolerance;
            }
            Line bottom = GetBottomLine(fv);
            Line top = GetTopLine(fv);
            double profileWidth = Math.Max(bottom?.Length ?? 0, top?.Length ?? 0);
            return profileWidth + Tolerance >= Width;
        }

        #endregion

        #region Side cut-outs

        /// <summary>
        /// An outline of the profile that is open to a side of the host (its tag says which:
        /// "LeftSideCutOutOpening", "RightSideCutOutOpening", "TopBottomSideCutOutOpening");
        /// the top and bottom ones count only with includeTopBottomSideCutOpenings.
        /// </summary>
        public bool HasProfileAndIsSideCutOutOpening(bool includeTopBottomSideCutOpenings = false)
        {
            return TagNames("LeftSideCutOutOpening") || TagNames("RightSideCutOutOpening")
                || (includeTopBottomSideCutOpenings && HasProfileAndIsTopBottomSideCutOutOpening());
        }

        public bool HasProfileAndIsTopBottomSideCutOutOpening()
        {
            return TagNames("TopBottomSideCutOutOpening");
        }

        public bool IsOpeningLeftSideValid(bool includeTopBottomSideCutOpenings = false)
        {
            return !TagNames("LeftSideCutOutOpening");
        }

        public bool IsOpeningRightSideValid(bool includeTopBottomSideCutOpenings = false)
        {
            return !TagNames("RightSideCutOutOpening");
        }

        /// <summary>A top or bottom cut-out has no frame above (or below) it: the side that the profile does not reach.</summary>
        public bool IsOpeningTopSideValid()
        {
            return !(HasProfileAndIsTopBottomSideCutOutOpening() && !IsTopValid);
        }

        public bool IsOpeningBottomSideValid()
        {
            return !(HasProfileAndIsTopBottomSideCutOutOpening() && !IsBottomValid);
        }

        private bool TagNames(string tagPart)
        {
            string tag = ProfileOfOpening?.Tag;
            return !string.IsNullOrEmpty(tag) && tag.Contains(tagPart);
        }

        #endregion
    }

    /// <summary>Whether the header and sill of an opening were lengthened to the members beside it.</summary>
    public class OpeningExtensionInfo
    {
        public bool IsExtendedLeft { get; set; }

        public bool IsExtendedRight { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// Keeps a frame's braces on the members they were picked on: each brace's ends follow its
    /// members when the frame changes, a brace whose member is gone (or that would run through
    /// an opening) is deleted, and the brace's ends are cut to the members they meet.
    /// </summary>
    public class BraceUpdater
    {
        private readonly WallFramingManager _frameManager;

        public BraceUpdater(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        private Document Doc => _frameManager.FrameHost.Document;

        /// <summary>Updates every brace of the frame; braces that can no longer stand are deleted.</summary>
        public void UpdateBracing(TotalFrame frame, List<OrientedXYZBox> openingBoxes)
        {
            List<DiagonalFrameSegment> braces = frame?.BracingManager?.Braces;
            if (braces == null)
            {
                return;
            }
            foreach (DiagonalFrameSegment brace in braces.ToList())
            {
                if (UpdateBraceSegment(brace, frame, openingBoxes, out bool needDeletion))
                {
                    return;
                }
                if (needDeletion)
                {
                    brace.RemoveAllBeams(Doc);
                    braces.Remove(brace);
                }
            }
        }

        /// <summary>
        /// Moves the brace's ends onto its members as they now stand and places its beam, of the
        /// type of its settings and held off the corners by their offsets, on the new line.
        /// needDeletion when a member is gone or the line crosses an opening. True when the user
        /// stopped the work.
        /// </summary>
        public bool UpdateBraceSegment(DiagonalFrameSegment brace, TotalFrame frame, List<OrientedXYZBox> openingBoxes, out bool needDeletion)
        {
            needDeletion = false;
            if (brace == null)
            {
                return false;
            }
            var startMember = GetMember(brace.StartInfo);
            var endMember = GetMember(brace.EndInfo);
            if (startMember == null || endMember == null)
            {
                needDeletion = true;
                return false;
            }
            XYZ start = OnMember(startMember, brace.StartInfo.IntersectionPoint ?? brace.ProfileCurve.GetStartPoint());
            XYZ end = OnMember(endMember, brace.EndInfo.IntersectionPoint ?? brace.ProfileCurve.GetEndPoint());
            if (start == null || end == null || start.DistanceTo(end) < 1.0 / 256)
            {
                needDeletion = true;
                return false;
            }
            // The brace's settings, as adding a brace applies them: its type, its ends moved off
            // the corners by the offsets (the ends kept are those on the members), its side.
            BracingInfo settings = brace.GetBraceSettings(frame);
            FamilySymbol symbol = BraceUtils.GetBraceSymbol(settings, frame, startMember, brace.StartInfo.PickedSegmentType == BracePickedType.Horizontal);
            brace.StartInfo.GetCornerBeams(Doc, out var bottomLeft, out var bottomRight);
            brace.EndInfo.GetCornerBeams(Doc, out var topLeft, out var topRight);
            XYZ lineStart = start;
            XYZ lineEnd = end;
            BracingManager.ApplyBraceOffsets(frame, end - start, frame.CommonWallFrameInfo.FrameV.LeftToRight, brace.StartInfo, brace.EndInfo, ref lineStart, ref lineEnd,
                bottomLeft, bottomRight, topLeft, topRight, settings, brace.BraceDrawDirectionIsFromTopToBottom);
            Line line = Line.CreateBound(lineStart, lineEnd);
            if (openingBoxes != null && OrientedXyzBoxUtils.IsLineIntersectingBoxes(line, openingBoxes, false))
            {
                needDeletion = true;
                return false;
            }
            brace.StartInfo.IntersectionPoint = start;
            brace.EndInfo.IntersectionPoint = end;
            brace.ProfileCurve.SetCurve(line);
            foreach (FamilyInstance beam in brace.GetAllBeams(Doc))
            {
                if (BeamCreator.IsBeamLocked(beam))
                {
                    continue;
                }
                UtilsWallPlus.AssignLocationCurve(beam, line, symbol, brace.ProfileCurve.FramingBeamsMngr,
                    frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false);
                SetLeftRightAndSideOffsetAndRotate(beam, brace, frame, startMember.Symbol, settings);
                UpdateBraceParameters(beam, brace, frame, frame.CommonWallFrameInfo.FrameV);
            }
            return Progress.IsShown && Progress.WasTerminatedByUser;
        }

        private FamilyInstance GetMember(BracingPickedPointInfo info)
        {
            return string.IsNullOrEmpty(info?.PickedBeamUid) ? null : Doc.GetElement(info.PickedBeamUid) as FamilyInstance;
        }

        /// <summary>The point on the member's location line nearest to the point (the line taken endless).</summary>
        private static XYZ OnMember(FamilyInstance member, XYZ point)
        {
            if (!((member.Location as LocationCurve)?.Curve is Line line) || point == null)
            {
                return null;
            }
            XYZ origin = line.GetEndPoint(0);
            return origin + line.Direction * (point - origin).DotProduct(line.Direction);
        }

        #region Parameters of a brace

        /// <summary>The cut at the brace's top: the angle between the brace and the member it meets there.</summary>
        public static void SetBracingTopSlope(Element brace, FamilyInstance topMember, TotalFrame frame)
        {
            double? angle = AngleBetween(brace, topMember);
            if (angle.HasValue)
            {
                FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, angle.Value);
            }
        }

        /// <summary>The cut at the brace's bottom: the angle between the brace and the member it meets there.</summary>
        public static void SetBracingBottomSlope(Element brace, FamilyInstance bottomMember, TotalFrame frame)
        {
            double? angle = AngleBetween(brace, bottomMember);
            if (angle.HasValue)
            {
                FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, angle.Value);
            }
        }

        /// <summary>The angle (0 to 90 degrees) between the two members' location lines.</summary>
        private static double? AngleBetween(Element a, Element b)
        {
            XYZ va = ((a?.Location as LocationCurve)?.Curve as Line)?.Direction;
            XYZ vb = ((b?.Location as LocationCurve)?.Curve as Line)?.Direction;
            if (va == null || vb == null)
            {
                return null;
            }
            double angle = va.AngleTo(vb);
            return angle > Math.PI / 2 ? Math.PI - angle : angle;
        }

        /// <summary>
        /// The brace's start (its lower end) joins the bottom member nearer to it, its end the top
        /// member nearer to it.
        /// </summary>
        public static void SetBraceStartEndData(DiagonalFrameSegment bracing, FamilyInstance brace, FamilyInstance bottomRight, FamilyInstance bottomLeft,
            FamilyInstance topRight, FamilyInstance topLeft, TotalFrame frame)
        {
            Line line = (brace?.Location as LocationCurve)?.Curve as Line;
            if (line == null)
            {
                return;
            }
            FamilyInstance bottom = Nearest(line.GetEndPoint(0), bottomLeft, bottomRight);
            FamilyInstance top = Nearest(line.GetEndPoint(1), topLeft, topRight);
            if (bottom != null)
            {
                brace.SetStartData(bottom, true);
            }
            if (top != null)
            {
                brace.SetEndData(top, true);
            }
        }

        private static FamilyInstance Nearest(XYZ point, params FamilyInstance[] members)
        {
            return members.Where(x => x?.Location is LocationCurve)
                .OrderBy(x => ((LocationCurve)x.Location).Curve.Distance(point)).FirstOrDefault();
        }

        /// <summary>
        /// The side of the frame the brace lies on (outer face, inner face, or the middle): its
        /// insert flags, its offset from the frame's middle (half the layer less half the stud
        /// placing it there), and its turn to lie against the face.
        /// </summary>
        public static void SetLeftRightAndSideOffsetAndRotate(FamilyInstance brace, DiagonalFrameSegment bracing, TotalFrame frame, FamilySymbol studSymbol, BracingInfo braceSettings)
        {
            if (brace == null || bracing == null)
            {
                return;
            }
            BraceAddPossiton position = bracing.Position != BraceAddPossiton.NONE ? bracing.Position : braceSettings?.AddToSide ?? BraceAddPossiton.NONE;
            bool external = position == BraceAddPossiton.ToExternalSide;
            bool internalSide = position == BraceAddPossiton.ToInternalSide;
            brace.SetSide(position);
            double offset = 0;
            if (external || internalSide)
            {
                double studDepth = studSymbol == null ? frame.GetCurrentLayerWidth() : ZenveFen.ElementUtils.BeamUtils.GetH(studSymbol);
                offset = Math.Max(0, frame.GetCurrentLayerWidth() / 2 - studDepth / 2);
            }
            FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, offset);
            FrameVectorBase fv = frame.CommonWallFrameInfo.FrameV;
            CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), brace, fv.Normal, internalSide);
        }

        /// <summary>The top and bottom plates that the brace's ends meet, kept with its ends.</summary>
        public static void FindLeftRightPlatesForBrace(TotalFrame frame, DiagonalFrameSegment bracing, Document doc)
        {
            Line line = bracing?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }
            XYZ bottomToTop = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            bool startIsLower = (line.GetEndPoint(1) - line.GetEndPoint(0)).DotProduct(bottomToTop) >= 0;
            XYZ lower = startIsLower ? line.GetEndPoint(0) : line.GetEndPoint(1);
            XYZ upper = startIsLower ? line.GetEndPoint(1) : line.GetEndPoint(0);
            LineBeamAndSegmentUID bottom = Closest(frame.GetBottomPlateSegments(false), lower, doc, StudType.BottomStud);
            LineBeamAndSegmentUID top = Closest(frame.GetTopPlateSegments().Cast<ProfileSegment>().ToList(), upper, doc, StudType.TopStud);
            BracingPickedPointInfo lowerInfo = startIsLower ? bracing.StartInfo : bracing.EndInfo;
            BracingPickedPointInfo upperInfo = startIsLower ? bracing.EndInfo : bracing.StartInfo;
            if (lowerInfo != null)
            {
                lowerInfo.ClosestIntersectingSegment = bottom;
                lowerInfo.ClosestIntersectingSegmentType = BracePickedType.Horizontal;
            }
            if (upperInfo != null)
            {
                upperInfo.ClosestIntersectingSegment = top;
                upperInfo.ClosestIntersectingSegmentType = BracePickedType.Horizontal;
            }
        }

        private static LineBeamAndSegmentUID Closest(List<ProfileSegment> segments, XYZ point, Document doc, StudType studType)
        {
            ProfileSegment segment = segments.Where(x => x?.ProfileCurve?.GetLine() != null)
                .OrderBy(x => x.ProfileCurve.GetLine().Distance(point)).FirstOrDefault();
            return segment == null
                ? null
                : new LineBeamAndSegmentUID(segment.ProfileCurve.GetLine(), segment.UID, segment.GetAllBeams(doc).FirstOrDefault(), studType);
        }

        /// <summary>Whether the brace cuts the plates, and its ends not lengthened.</summary>
        public static void UpdateBraceParameters(FamilyInstance brace, DiagonalFrameSegment bracing, TotalFrame frame, FrameVectorBase fv)
        {
            if (brace == null)
            {
                return;
            }
            BracingInfo settings = bracing?.BracingSettings ?? frame?.BracingManager?.BracingSettings;
            FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_TOP_BOTTOM_PLATES, settings?.CutTopBottomPlates ?? false);
            FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_LENGTHEN_START, 0d);
            FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_LENGTHEN_END, 0d);
        }

        #endregion
    }
}

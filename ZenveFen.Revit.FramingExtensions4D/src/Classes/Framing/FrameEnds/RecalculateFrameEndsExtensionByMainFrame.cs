/*
 * Recomputes FrameHostEndOffset for frame ends whose connection config asks for it, using the
 * nearest vertical element of the host's main frame. The constructor captures the document, host,
 * configuration type and datum plane from the framing manager. The public method collects
 * candidate vertical beams from the main frame: the innermost opening kings, the studs that have
 * beams, and one beam from each main-frame end. It sorts them left to right along the datum plane,
 * then gives the leftmost to the left end and the rightmost to the right end. The private overload
 * turns that pairing into a distance and stores it. Any exception leaves the offsets unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Frame;

using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;

using ConfigurationType = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;
using StudType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;

using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public class RecalculateFrameEndsExtensionByMainFrame
    {
        private readonly Document _doc;
        private FramingHost _frameHost;
        private readonly ConfigurationType _ct;
        private readonly FrameDatumPlane _datumPlane;

        public RecalculateFrameEndsExtensionByMainFrame(WallFramingManager frameManager)
        {
            _doc = frameManager.FrameHost.Document;
            _frameHost = frameManager.FrameHost;
            _ct = frameManager.Frame.GetConfigurationType();
            _datumPlane = frameManager.DatumPlane;
        }

        public void RecalculateFrameExtensionByMainFrame(
            List<EndFrameSegment> frameEnds)
        {
            try
            {
                // Nothing is recalculated for wood configurations, when frame-end splits are
                // disabled for this configuration type and document, or when no end has
                // RecalculateFrameEndOffsetByMainFrame set.
                if (_ct != ConfigurationType.Wood &&

                    GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(_ct, _doc) &&
                    frameEnds.Any(x => x.ConnectionConfig.RecalculateFrameEndOffsetByMainFrame)
                   )
                {
                    // When the host has no main frame, no offsets change.
                    var mainFrame = _frameHost.GetMainFrame();
                    if (mainFrame != null)
                    {
                        var ends = new List<LineBeamAndSegmentUID>();

                        // Only the innermost king of each opening is used, so it is the king
                        // nearest the opening that can become an end's closest element.
                        var openingBeams = mainFrame.GetOpeningBeamsVerticalLinesAndBeams(_doc,
                            FetchOpeningVerticalLinesAndBeamsSettings.GetOnlyMostInsideKingsSettings());
                        ends.AddRange(openingBeams);

                        var allStuds = mainFrame.GetStudSegments(false).ToList();
                        // Studs with no modelled beams are dropped, so only elements that exist in
                        // the document count as candidates.
                        allStuds.RemoveAll(x => !x.ProfileCurve.HasBeams(_doc));

                        EndFrameSegment leftFrameEnd = mainFrame.GetLeftEndFrameSegment();

                        foreach (VerticalFrameSegment vfs in allStuds)
                        {
                            var studBeams = vfs.GetAllBeams(_doc);
                            if (studBeams.Any())
                            {
                                studBeams.ForEach(x =>
                                {
                                    // The empty segment UID and StudType.INVALID fill required
                                    // slots; only the line and the beam are read later.
                                    ends.Add(new LineBeamAndSegmentUID(x.GetLocationCurveLineAsCopy(), "", x,
                                        StudType.INVALID));
                                });
                            }
                        }
                        try
                        {
                            bool stuffDontLock = false;

                            var leftEndBeams = leftFrameEnd.GetAllBeams(_doc);
                            // A main-frame end with a single beam is skipped, so its beam is never
                            // a candidate.
                            if (leftEndBeams.Count > 1 | stuffDontLock)
                            {
                                // Keeps only beams whose facing is parallel to the frame's
                                // left-to-right direction, in either sense. The last of those
                                // becomes the candidate.
                                leftEndBeams.RemoveAll(x =>
                                    !VectorUtils.IsVectorsEqualAnySide(x.FacingOrientation, mainFrame.CommonWallFrameInfo.FrameV.LeftToRight));
                                if (leftEndBeams.Count > 0)
                                {
                                    ends.Add(new LineBeamAndSegmentUID(leftEndBeams.Last()
                                        .GetLocationCurveLineAsCopy(), "", leftEndBeams.Last(), StudType.INVALID));
                                }
                            }
                            EndFrameSegment rightFrameEnd = mainFrame.GetRightEndFrameSegment();
                            var rightEndBeams = rightFrameEnd.GetAllBeams(_doc);
                            if (rightEndBeams.Count > 1 | stuffDontLock)
                            {
                                rightEndBeams.RemoveAll(x =>
                                    !VectorUtils.IsVectorsEqualAnySide(x.FacingOrientation, mainFrame.CommonWallFrameInfo.FrameV.LeftToRight));
                                if (rightEndBeams.Count > 0)
                                {
                                    ends.Add(new LineBeamAndSegmentUID(rightEndBeams
                                        .Last().GetLocationCurveLineAsCopy(), "",
                                        rightEndBeams.Last(), StudType.INVALID));
                                }
                            }
                        }
                        catch
                        {

                        }

                        // Сортируем по порядку, слева направо
                        ends.Sort(new LineBeamAndSegmentUIDByDirectionComparer(_datumPlane.LeftToRight));
                        // After the sort, the first item is the leftmost element and the last is
                        // the rightmost. With a single candidate, both ends are measured to the
                        // same beam.
                        var leftClosestMainFrameElement = ends.FirstOrDefault();
                        var rightClosestMainFrameElement = ends.LastOrDefault();
                        // If there is no left end, FirstOrDefault returns null. The overload's
                        // catch then absorbs the failure without changing anything; the same holds
                        // for the right end.
                        if (leftClosestMainFrameElement != null)
                            RecalculateFrameExtensionByMainFrame(frameEnds.FirstOrDefault(x => x.Side == FrameSide.Left),
                                leftClosestMainFrameElement.SegmentBeam);
                        if (rightClosestMainFrameElement != null)
                            RecalculateFrameExtensionByMainFrame(frameEnds.FirstOrDefault(x => x.Side == FrameSide.Right),
                                rightClosestMainFrameElement.SegmentBeam);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sets the end's FrameHostEndOffset to the distance between the end point of its profile
        /// curve and the end point (index 1) of the main-frame beam's location curve, measured with
        /// the datum plane's left-to-right direction.
        /// </summary>
        private void RecalculateFrameExtensionByMainFrame(EndFrameSegment endFrameSegment, FamilyInstance closestMainFrameElement)
        {
            try
            {
                // Each end checks its own flag, because the outer gate only needs one end to
                // request recalculation.
                if (endFrameSegment.ConnectionConfig.RecalculateFrameEndOffsetByMainFrame && closestMainFrameElement != null)
                {
                    endFrameSegment.ConnectionConfig.FrameHostEndOffset = PointUtils.GetDistance(endFrameSegment.ProfileCurve.GetEndPoint(),
                        CurveUtils.GetEndPoint(closestMainFrameElement.GetLocationCurveCurveAsCopy(), 1), _datumPlane.LeftToRight);
                }
            }
            catch
            {

            }
        }
    }

}

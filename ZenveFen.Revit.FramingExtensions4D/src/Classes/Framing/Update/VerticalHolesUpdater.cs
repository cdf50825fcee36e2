/*
 * Runs the base class's hole-creation pass five times: once for the main vertical hole settings
 * and hole collection, then once for each of the first four additional tabs, which are paired with
 * Holes1 to Holes4. VertHoleSettings, Holes and the two created-beam dictionaries are instance
 * state that each pass overwrites. Before each pass the open/closed settings are normalized, and
 * after it the parameters are copied and the dictionaries replaced with empty ones. The Cut
 * overrides read the current VertHoleSettings field, so they act on whichever tab is active when
 * they run. Each one gets profile intersections, chooses beams, filters them with
 * IsValidForTopBottomCut, and passes them to the base insert helpers with a callback that builds
 * the vertical VirtualBeam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Geometry;
using Autodesk.Revit.UI;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using System.Windows.Controls;

using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class VerticalHolesUpdater : DetailsUpdaterBase
    {
        /// <summary>
        /// Forwards every argument to the base constructor, with its fourth argument fixed to true.
        /// </summary>
        public VerticalHolesUpdater(FrameDatumPlane datumPlane, TotalFrame totalWallFrame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand) : base(datumPlane, totalWallFrame, frameHost, true, isRunningFromSeparateAddDetailsCommand)
        {

        }

        /// <summary>
        /// The steps must stay in this order: settings and Holes are assigned, then normalized, and
        /// only then is the pass run. AdditionalTabs needs at least four entries. If indexing fails
        /// or any pass throws, the catch below ends the method silently, skips the remaining
        /// passes, and leaves the results of the passes already run. openingBoxes and
        /// openingBoxesRealHeight are not read here.
        /// </summary>
        public void CreateUpdateHoles(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater, List<OrientedXYZBox> openingBoxes = null, List<OrientedXYZBox> openingBoxesRealHeight = null)
        {
            try
            {
                // Set once before any pass, so all five passes share the datum plane's
                // bottom-to-top direction.
                this.frameBottomToTopDirection = this.datumPlane.BottomToTop;

                VertHoleSettings = totalWallFrame.VerticalHoleManager.VertHoleSettings;

                // Normalizes the settings for their stud type before CreateUpdateHolesInner reads
                // them, and is repeated for each tab.
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);

                Holes = totalWallFrame.VerticalHoleManager.Holes;

                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);

                // Runs after the main pass and before AdditionalTabs is indexed below; moving it
                // after those lookups changes which tab objects they read.
                totalWallFrame.VerticalHoleManager.VertHoleSettings.InitAdditionalTabs();

                CopyParameters();

                // The main pass's created-beam maps are replaced with empty ones, so later passes
                // do not see elements created by an earlier pass.
                this.createdBeamsAndHosts = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();
                this.createdBeamsAndVertical = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();

                //First hole (in private panel, corresponding to Holes1.)
                VertHoleSettings = totalWallFrame.VerticalHoleManager.VertHoleSettings.AdditionalTabs[0];

                // Normalizes the first additional tab the same way the main settings were
                // normalized before the first pass.
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);

                Holes = totalWallFrame.VerticalHoleManager.Holes1;

                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);

                CopyParameters();

                this.createdBeamsAndHosts = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();
                this.createdBeamsAndVertical = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();

                //Second hole (in private panel, corresponding to Holes2.)
                VertHoleSettings = totalWallFrame.VerticalHoleManager.VertHoleSettings.AdditionalTabs[1];

                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);

                Holes = totalWallFrame.VerticalHoleManager.Holes2;

                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);

                CopyParameters();

                this.createdBeamsAndHosts = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();
                this.createdBeamsAndVertical = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();

                //Third hole (in private panel, corresponding to Holes3.)
                VertHoleSettings = totalWallFrame.VerticalHoleManager.VertHoleSettings.AdditionalTabs[2];

                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);

                Holes = totalWallFrame.VerticalHoleManager.Holes3;

                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);

                CopyParameters();

                this.createdBeamsAndHosts = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();
                this.createdBeamsAndVertical = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();

                //Fourth hole (in private panel, corresponding to Holes4.)
                VertHoleSettings = totalWallFrame.VerticalHoleManager.VertHoleSettings.AdditionalTabs[3];

                // The fourth tab is the last one processed; any tabs beyond index 3 are not used
                // by this method.
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);

                Holes = totalWallFrame.VerticalHoleManager.Holes4;

                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);

                CopyParameters();

                this.createdBeamsAndHosts = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();
                // Resetting after the last pass leaves both maps empty once the method returns.
                this.createdBeamsAndVertical = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();

            }
            catch
            {
                //NOP
            }
        }

        /// <summary>
        /// Runs only when the current settings enable CutBottom. Bottom segments with no vertical
        /// intersections are skipped. Every non-null beam of a remaining segment gets details if it
        /// passes IsValidForTopBottomCut.
        /// </summary>
        public override void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutBottom)
            {
                List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> bottomIntersections = calculated.GetBottomIntersections();

                // The default callback wraps the vertical beam without trimming it.
                Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeam = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

                foreach (Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> curveAndBottomTuple in bottomIntersections)
                {
                    if (curveAndBottomTuple.Item2.Count > 0)
                    {
                        IList<FamilyInstance> beams = curveAndBottomTuple.Item1.Seg.GetAllBeams(doc);

                        foreach (FamilyInstance beam in beams)
                        {
                            if (beam != null)
                            {
                                // The condition depends only on the settings, so for one call
                                // either every beam gets a trimming callback or none does. When it
                                // holds, the callback is rebuilt per beam and trims the vertical
                                // beam's bottom end onto that beam.
                                if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.BottomInsertLocation) || InsertLocationUtils.IsLocationBottom(VertHoleSettings.BottomInsertLocation))
                                {
                                    getVirtualBeam = GetVirtualBeamCallback(totalWallFrame, new List<FamilyInstance>() { beam }, false);
                                }

                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {

                                    InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, curveAndBottomTuple, beam, VertHoleSettings.BottomInsertLocation, getVirtualBeam, StudType.BottomStud);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the top counterpart of CutBottom. It is gated by CutTop, and for side-face or
        /// top insert locations it uses a callback that moves the vertical beam's end point onto
        /// the current beam.
        /// </summary>
        public override void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutTop)
            {
                List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> topIntersections = calculated.GetTopIntersections();

                Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeam = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

                foreach (Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> curveAndTopTuple in topIntersections)
                {
                    if (curveAndTopTuple.Item2.Count > 0)
                    {
                        IList<FamilyInstance> beams = curveAndTopTuple.Item1.Seg.GetAllBeams(doc);

                        foreach (FamilyInstance beam in beams)
                        {

                            if (beam != null)
                            {
                                if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.TopInsertLocation) || InsertLocationUtils.IsLocationTop(VertHoleSettings.TopInsertLocation))
                                {
                                    getVirtualBeam = GetVirtualBeamCallback(totalWallFrame, new List<FamilyInstance>() { beam }, true);
                                }

                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {

                                    InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, curveAndTopTuple, beam, VertHoleSettings.TopInsertLocation, getVirtualBeam, StudType.TopStud);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when both CutSill and IncludeOpenings are set. Unlike the other cuts, it
        /// always uses the untrimmed callback, whatever the sill insert location is.
        /// </summary>
        public override void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutSill && VertHoleSettings.IncludeOpenings)
            {
                var sillIntersections = calculated.GetSillIntersections(totalWallFrame: totalWallFrame, doc: doc, runFromDrawSill: false, calledFromTopCover: false);

                Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeam = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

                foreach (var curveAndSillTuple in sillIntersections)
                {
                    if (curveAndSillTuple.Item2.Count > 0)
                    {

                        IList<FamilyInstance> beams = curveAndSillTuple.Item1.Seg.GetAllBeams(doc);

                        foreach (FamilyInstance beam in beams)
                        {
                            // The null check and the validity check are combined here, so a null
                            // beam is never passed to IsValidForTopBottomCut.
                            if (beam != null && IsValidForTopBottomCut(beam, VertHoleSettings))
                            {
                                InsertDetailsOnSill(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, curveAndSillTuple, beam, VertHoleSettings.SillInsertLocation, getVirtualBeam, StudType.SillStud);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each top-cover segment with vertical intersections, the lowest beams of the segment
        /// are used by default, with centre studs ignored. A null beam list skips the segment. For
        /// side-face or top insert locations, the topmost beams are used instead, and the callback
        /// trims the vertical beam's end onto them.
        /// </summary>
        public override void CutTopCover(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutTopCover)
            {
                List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> topCoverIntersections = calculated.GetTopCoverIntersections(totalWallFrame, doc);

                foreach (Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> curveAndTopCoverTuple in topCoverIntersections)
                {
                    if (curveAndTopCoverTuple.Item2.Count > 0)
                    {
                        List<FamilyInstance> multiBeams = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, curveAndTopCoverTuple.Item1.Seg, ignoreCenterStuds: true);

                        if (multiBeams != null)
                        {
                            List<FamilyInstance> beams = multiBeams;

                            // A fresh untrimmed callback is built per segment, so a trimming
                            // callback chosen for one segment does not carry over to the next.
                            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeam = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

                            if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.TopCoverInsertLocation) || InsertLocationUtils.IsLocationTop(VertHoleSettings.TopCoverInsertLocation))
                            {

                                beams = TotalFrameUtils.GetTopSegmentMostTopBeams(doc, curveAndTopCoverTuple.Item1.Seg, ignoreCenterStuds: true);

                                getVirtualBeam = GetVirtualBeamCallback(totalWallFrame, beams, true);
                            }

                            foreach (FamilyInstance beam in beams)
                            {
                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, curveAndTopCoverTuple, beam, VertHoleSettings.TopCoverInsertLocation, getVirtualBeam, StudType.TopCover);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors CutTopCover for the bottom pad. The topmost beams of the bottom segment are used
        /// by default. For side-face or bottom insert locations, the bottommost beams are used
        /// instead, with a callback that moves the vertical beam's start point onto them.
        /// </summary>
        public override void CutBottomPad(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            if (VertHoleSettings.CutBottomPad)
            {
                List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> btmPadIntersections = calculated.GetBottomPadIntersections(totalWallFrame, doc);

                foreach (Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> curveAndBtmPadTuple in btmPadIntersections)
                {
                    if (curveAndBtmPadTuple.Item2.Count > 0)
                    {

                        List<FamilyInstance> multiBeams = TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, curveAndBtmPadTuple.Item1.Seg, ignoreCenterStuds: true);

                        if (multiBeams != null)
                        {
                            List<FamilyInstance> beams = multiBeams;

                            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeam = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

                            if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.BottomPadInsertLocation) || InsertLocationUtils.IsLocationBottom(VertHoleSettings.BottomPadInsertLocation))
                            {

                                beams = TotalFrameUtils.GetBottomSegmentMostBottomBeams(doc, curveAndBtmPadTuple.Item1.Seg, ignoreCenterStuds: true);

                                getVirtualBeam = GetVirtualBeamCallback(totalWallFrame, beams, false);
                            }

                            foreach (FamilyInstance beam in beams)
                            {
                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, curveAndBtmPadTuple, beam, VertHoleSettings.BottomPadInsertLocation, getVirtualBeam, StudType.BottomPad);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a closure over placeOnBeams and top that builds a VirtualBeam from the vertical
        /// beam and then adjusts one end of it to where it meets the place-on beams. With an empty
        /// list, the beam is returned unchanged.
        /// </summary>
        private static Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> GetVirtualBeamCallback(TotalFrame totalWallFrame, List<FamilyInstance> placeOnBeams, bool top)
        {
            Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeam = (vecOfLeft, intersect, document) =>
            {
                FamilyInstance vBeam = GetVerticalBeam(vecOfLeft, intersect, document);
                VirtualBeam vB = new VirtualBeam(vBeam);

                try
                {
                    if (placeOnBeams.Any())
                    {
                        // The beams are processed in order, and each one projects the curve as
                        // already adjusted by the earlier ones, so when several beams intersect,
                        // the last one decides the moved end.
                        foreach (FamilyInstance placeOn in placeOnBeams)
                        {
                            Curve placeOnCurve = placeOn.GetLocationCurveCurve();

                            // The plane is built with the frame's V normal through the start of
                            // the place-on curve, so the projected vertical curve lies in the same
                            // plane as that curve.
                            Plane planeInterSectHorizon = PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.FrameV.Normal, placeOnCurve.GetEndPoint(0));

                            Curve vBCurveProj = ProjectionUtils.CurveProjectionOnPlane(vB.LocationCurve, planeInterSectHorizon);

                            // The projection is made unbound, so an intersection is found even
                            // when the vertical curve stops short of, or runs past, the place-on
                            // beam; the end can therefore be lengthened as well as shortened.
                            XYZ intersection = IntersectionUtils.GetCurvesIntersectionPoint(placeOnCurve, CurveUtils.MakeUnbound(vBCurveProj));

                            // When there is no intersection, the curve is left as it is for this
                            // beam.
                            if (intersection != null)
                            {
                                if (top)
                                {
                                    // With top set, the start is kept and the end moves. For
                                    // example, a curve from (0,0,0) to (0,0,3) meeting the beam at
                                    // (0,0,2.8) becomes (0,0,0) to (0,0,2.8).
                                    vB.LocationCurve = LineUtils.NewLineBound(vB.LocationCurve.GetEndPoint(0), intersection);
                                }
                                else
                                {
                                    // With top not set, the end is kept and the start moves. For
                                    // example, (0,0,0) to (0,0,3) meeting the beam at (0,0,0.2)
                                    // becomes (0,0,0.2) to (0,0,3).
                                    vB.LocationCurve = LineUtils.NewLineBound(intersection, vB.LocationCurve.GetEndPoint(1));
                                }
                            }
                        }
                    }
                }
                catch
                {
                    //NOP
                }

                // If an exception occurred above, the catch lets the beam be returned with
                // whatever adjustments were made before it.
                return vB;
            };

            return getVirtualBeam;
        }
    }
}

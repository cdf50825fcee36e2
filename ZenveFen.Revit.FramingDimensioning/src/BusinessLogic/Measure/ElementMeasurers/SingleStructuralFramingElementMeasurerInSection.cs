/*
 * Builds Revit dimensions for one structural framing element shown in a section view. Measure
 * parses the beam with its cuts, gathers its references and gets bounding planes and lines for the
 * view. It then collects Measurement objects: totals, one chain per side (left, right, bottom,
 * top), separate cut-face measurements and, if enabled, openings. These are offset by category and
 * turned into dimensions. _referencesLookup is rebuilt on each Measure call and read by the
 * helpers, so they depend on Measure having set it first. Most helpers catch their own exceptions
 * and return what they collected, and Measure catches the rest, so a failure gives fewer or no
 * dimensions instead of an error.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.Providers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.LinesAndPlanesDividers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.ReferencesProviders;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils.DimensionsUtils;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Each instance is bound to one view, one rule and one dimensioner. Because _referencesLookup
    /// is overwritten per call, two concurrent Measure calls on one instance would share and
    /// overwrite that state.
    /// </summary>
    public class SingleStructuralFramingElementMeasurerInSection : IElementMeasurer<Element>
    {
        private DocumentContainer _docH;
        private View _view;
        /// <summary>
        /// Read once in the constructor and multiplied into every dimension offset, so a later
        /// change to the view's scale is not seen by this instance.
        /// </summary>
        private double _viewScale;
        private ElementMeasureRule _measureRule;
        private IBeamParserForCuts _beamParser;
        private DimensionTypesRepository _dimensionTypeProvider;
        /// <summary>
        /// Shared for all dimensions; CreateDimensions sets its DimensionType before the loop, so
        /// every dimension from one call uses the same type.
        /// </summary>
        private IDimensioner _dimensionsCreator;
        private IMeasurer _generalFacesMeasurer;
        private IValueProvider<IParsedBeamWithCuts, ParsedBeamWithCutsAndReferences> _parsedBeamWithCutsAndReferencesProvider;
        private IValueProvider<IMeasurementBoundingLinesArgs, MeasurementBoundingInfo> _measurementBoundingInfoByParsedBeamAndViewProvider;
        /// <summary>
        /// Null until the first Measure call reaches a beam with bounding info. It is then replaced
        /// with a searcher over the current beam's references, which the total and side measurers
        /// query.
        /// </summary>
        private PointAndReferenceEdgeFaceInfoSearcher _referencesLookup;

        /// <summary>
        /// Builds the beam parser and both providers from the same DocumentContainer. The face
        /// measurer is built from the view, so every collaborator works against this one document
        /// and view.
        /// </summary>
        public SingleStructuralFramingElementMeasurerInSection(
            DocumentContainer docH,
            View view,
            ElementMeasureRule rule,
            IDimensioner dimensionsCreator,
            DimensionTypesRepository dimensionTypeProvider)
        {
            _docH = docH;
            _view = view;
            _viewScale = view.Scale;
            _measureRule = rule;
            _dimensionsCreator = dimensionsCreator;
            _generalFacesMeasurer = new Measurer(view);
            _dimensionTypeProvider = dimensionTypeProvider;
            // The parser comes from a provider object rather than being constructed directly. Only
            // its Parse method is used, with an identity transform.
            _beamParser = new BeamParserForCutsHundegerProvider(_docH).Provide();
            _parsedBeamWithCutsAndReferencesProvider = new ParsedBeamWithCutsAndReferencesProvider(_docH);
            _measurementBoundingInfoByParsedBeamAndViewProvider = new MeasurementBoundingInfoByParsedBeamAndViewProvider(_docH);
        }

        /// <summary>
        /// Returns an empty list when the element is null or not a FamilyInstance, when parsing
        /// fails, when no side plane matches the view direction, or when there are no references or
        /// no bounding info. It also returns an empty list when no references lie on the view
        /// plane, or when an exception escapes before CreateDimensions finishes.
        /// </summary>
        public IEnumerable<Dimension> Measure(Element beam)
        {
            var result = new List<Dimension>();

            try
            {
                if (beam != null && beam is FamilyInstance
                        )
                {
                    var parsedBeam = _beamParser.Parse(beam, Transform.Identity);
                    // Proceeds only when some side plane normal matches the view direction under
                    // IsVectorsEqualAnySideByPointCompare. Views that look at the beam from any
                    // other direction produce nothing.
                    if (parsedBeam != null && parsedBeam.ParsedBeam.BP.SidePlanes.Any(sp => sp.Normal.IsVectorsEqualAnySideByPointCompare(_view.ViewDirection)))
                    {
                        var pbwcr = _parsedBeamWithCutsAndReferencesProvider.Provide(parsedBeam);
                        // The null-conditional chain plus "== true" treats a null provider result,
                        // a null reference list and an empty list alike, as nothing to measure.
                        if (pbwcr?.AllReferences?.Any() == true)
                        {
                            var pbmbi = _measurementBoundingInfoByParsedBeamAndViewProvider.Provide(new ParsedBeamMeasurementBoundingLinesArgs() { V = _view, B = parsedBeam.ParsedBeam });
                            if (pbmbi != null)
                            {
                                // Must be rebuilt here, before MeasureTotalDimensions and
                                // MeasureSideDimensions, because both read the lookup for the
                                // current beam.
                                _referencesLookup = new PointAndReferenceEdgeFaceInfoSearcher(_docH, pbwcr.AllReferences);
                                var measurements = new List<Measurement>();
                                // Totals go into the list before the view-plane check. If no
                                // references lie on the view plane, CreateDimensions is never
                                // reached and these totals are discarded too.
                                if (_measureRule.MeasureHorizontalTotal || _measureRule.MeasureVerticalTotal)
                                {
                                    measurements.AddRange(MeasureTotalDimensions(pbwcr, pbmbi));
                                }
                                var referencesOnViewPlane = _referencesLookup.FindEdgesOnPlane(pbmbi.Planes.ViewPlane);
                                if (!referencesOnViewPlane.IsNullOrEmptyIList())
                                {
                                    // Drops reference points where connected parallel edges meet.
                                    // A straight run made of several edges then contributes no
                                    // witness points at its internal joints.
                                    referencesOnViewPlane = RemoveConnectionReferencePointsFromConnectedEdgesOnOneLine(referencesOnViewPlane);
                                    // Only cuts with CutData are passed because the helper reads
                                    // CutData.AllFaces and AllFacesEdges without a null check.
                                    // Opening cuts are still present at this point, so their
                                    // references are also excluded.
                                    var allReferencesWhichAreNotInsideAnyCuts = FindAllReferencesWhichAreNotInsideAnyCut(referencesOnViewPlane, pbwcr.Cuts.FindAll(x=> x.CutData != null));
                                    // The openings are captured before the next line removes them.
                                    // Order matters: after removal, the side and cut-face
                                    // measurers never see opening cuts, while openingCuts still
                                    // holds them for MeasureOpeningDimensions.
                                    var openingCuts = pbwcr.Cuts.FindAll(c => c.IsOpeningCut());
                                    // This mutates pbwcr.Cuts in place, so every later use of the
                                    // parsed beam's cut list excludes openings.
                                    pbwcr.Cuts.RemoveAll(c => c.IsOpeningCut());

                                    // Each side call pairs one bounding plane with its line. It
                                    // adds at most one Sloped measurement, and only when exactly
                                    // two extreme references are found for that side.
                                    var pairLeft = new MeasurementBoundingInfoPair() { P = pbmbi.Planes.Left, L = pbmbi.Lines.Left };
                                    measurements.AddRange(MeasureSideDimensions(pbmbi, pairLeft, pbwcr, referencesOnViewPlane, allReferencesWhichAreNotInsideAnyCuts));

                                    var pairRight = new MeasurementBoundingInfoPair() { P = pbmbi.Planes.Right, L = pbmbi.Lines.Right };
                                    measurements.AddRange(MeasureSideDimensions(pbmbi, pairRight, pbwcr, referencesOnViewPlane, allReferencesWhichAreNotInsideAnyCuts));

                                    var pairBottom = new MeasurementBoundingInfoPair() { P = pbmbi.Planes.Bottom, L = pbmbi.Lines.Bottom };
                                    measurements.AddRange(MeasureSideDimensions(pbmbi, pairBottom, pbwcr, referencesOnViewPlane, allReferencesWhichAreNotInsideAnyCuts));

                                    var pairTop = new MeasurementBoundingInfoPair() { P = pbmbi.Planes.Top, L = pbmbi.Lines.Top };
                                    measurements.AddRange(MeasureSideDimensions(pbmbi, pairTop, pbwcr, referencesOnViewPlane, allReferencesWhichAreNotInsideAnyCuts));

                                    // Cut faces are measured separately from the side chains, as
                                    // Standard measurements placed by their own geometry.
                                    measurements.AddRange(MeasureCutsSeparateFaces(pbmbi, pbwcr, referencesOnViewPlane, allReferencesWhichAreNotInsideAnyCuts));

                                    // Openings are measured only when the rule enables them and at
                                    // least one opening cut was found.
                                    if (_measureRule.OpeningSettings.IncludeOpenings && !openingCuts.IsNullOrEmptyIList())
                                    {
                                        measurements.AddRange(MeasureOpeningDimensions(pbmbi, pbwcr, openingCuts));
                                    }

                                    if (!measurements.IsNullOrEmptyIList())
                                    {
                                        // Replaces the empty list only when at least one
                                        // measurement exists. CreateDimensions has its own catch,
                                        // so a partial list of dimensions can be returned from
                                        // here.
                                        result = CreateDimensions(measurements);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
           

            return result;
        }

        /// <summary>
        /// Mutates the given list in place and returns the same instance. If the extension throws,
        /// the list comes back unchanged.
        /// </summary>
        private List<PointAndReferenceEdgeFaceInfo> RemoveConnectionReferencePointsFromConnectedEdgesOnOneLine(List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane)
        {
            try
            {
               
                // Only references that carry an edge contribute curves. The removal below still
                // applies to every reference, so a face-only reference located at a joint point is
                // dropped as well.
                var connectionPoints = referencesOnViewPlane.Where(x => x.E != null)
                    .Select(x => x.E.AsCurve())
                    .ToList()
                    .CollectAllConnectionPointsFromConnectedParallelCurves();
                // A reference is removed when its point equals any joint point under
                // IsTwoPointsEqualByDoubleComparison.
                referencesOnViewPlane.RemoveAll(x => connectionPoints.Any(p => p.IsTwoPointsEqualByDoubleComparison(x.PointReference.Point)));
            }
            catch (Exception)
            {
            }

            return referencesOnViewPlane;
        }

        /// <summary>
        /// Builds a new list and leaves the input untouched. The cuts must all have CutData,
        /// because both checks dereference it.
        /// </summary>
        private List<PointAndReferenceEdgeFaceInfo> FindAllReferencesWhichAreNotInsideAnyCut(List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane, List<ICut> cuts)
        {
            var allReferencesWhichAreNotInsideAnyCuts = new List<PointAndReferenceEdgeFaceInfo>();
            try
            {
                foreach (var referenceOnViewPlane in referencesOnViewPlane)
                {
                    // A reference counts as inside a cut when its face matches a cut face by GUID,
                    // or its edge matches a cut edge in either direction. A reference without FI
                    // or without E is only tested by the check it has data for.
                    if (!cuts.Any(x => referenceOnViewPlane.FI != null && x.CutData.AllFaces.Any(fi => fi.GUID == referenceOnViewPlane.FI.GUID)) &&
                        !cuts.Any(x => referenceOnViewPlane.E != null && x.CutData.AllFacesEdges.Any(e => e.AsCurve().IsCurvesEqualAnyDirection(referenceOnViewPlane.E.AsCurve()))))
                    {
                        // Only references that pass both the face and the edge test are kept. If
                        // an exception occurs, the references kept before it are returned.
                        allReferencesWhichAreNotInsideAnyCuts.Add(referenceOnViewPlane);
                    }
                }
            }
            catch (Exception)
            {

            }
            return allReferencesWhichAreNotInsideAnyCuts;
        }

        /// <summary>
        /// The horizontal total is built before the vertical one. Each needs its rule flag and
        /// exactly two extreme references, so the result holds zero, one or two measurements.
        /// </summary>
        private List<Measurement> MeasureTotalDimensions(
            ParsedBeamWithCutsAndReferences parsedBeam,
            MeasurementBoundingInfo mbi)
        {
            List<Measurement> result = new List<Measurement>();
            // The pair is built even when MeasureHorizontalTotal is off; the rule flag checked
            // next is what actually decides.
            var pairHorizontal = GetTotalMeasurementBoundInfoByRule(
                _measureRule,
                mbi,
                MeasurementCategory.TotalHorizontal);
            if(pairHorizontal!= null && _measureRule.MeasureHorizontalTotal)
            {
                var measurementTotalHorizontal = MeasureTotalDimension(
                    pairHorizontal, 
                    MeasurementCategory.TotalHorizontal);
                if(measurementTotalHorizontal != null)
                {
                    result.Add(measurementTotalHorizontal);                    
                }
            }
            var pairVertical = GetTotalMeasurementBoundInfoByRule(
                _measureRule,
                mbi,
                MeasurementCategory.TotalVertical);
            if (pairVertical != null && _measureRule.MeasureVerticalTotal)
            {
                var measurementTotalVertical = MeasureTotalDimension(
                    pairVertical,
                    MeasurementCategory.TotalVertical);
                if (measurementTotalVertical != null)
                {
                    result.Add(measurementTotalVertical);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null unless the lookup finds exactly two farthest references along the line
        /// direction for this plane normal. For a box section viewed end-on, these are expected to
        /// be the two outermost points spanning the beam.
        /// </summary>
        private Measurement MeasureTotalDimension(
            MeasurementBoundingInfoPair measurementboundingInfo,
            MeasurementCategory measurementCategory)
        {
            Measurement result = null;
            var referencesOnSide = _referencesLookup.FindFarestReferences(measurementboundingInfo.L.Direction, measurementboundingInfo.P.Normal);
            if (!referencesOnSide.IsNullOrEmptyIList() && referencesOnSide.Count == 2)
            {
                result = new Measurement(measurementboundingInfo.L.Direction, measurementboundingInfo.P.Normal)
                {
                    MeasurementCategoryType = measurementCategory
                };
                // Both extreme points are added with their API references, so the dimension has
                // one segment spanning the full extent.
                referencesOnSide.ForEach(r => { result.Add(r.Point, r.ReferenceAPI); });

                // The bounding line is kept on the measurement. CreateDimensions moves the
                // measurement outward from it by the category offset.
                result.MeasureLine = measurementboundingInfo.L;
            }

            return result;
        }

        /// <summary>
        /// Maps the rule's side choice onto bounding data. A horizontal total uses Bottom when
        /// HorizontalTotalDimensionSide is Bottom and Top for any other value; a vertical total
        /// uses Left when VerticalTotalDimensionSide is Left and Right otherwise. For example, Top
        /// gives Planes.Top with Lines.Top.
        /// </summary>
        private MeasurementBoundingInfoPair GetTotalMeasurementBoundInfoByRule(
            ElementMeasureRule rule,
            MeasurementBoundingInfo mbi,
            MeasurementCategory measurementCategory)
        {
            Plane totalPlane = null;
            Line totalLine = null;

            switch (measurementCategory)
            {
                case MeasurementCategory.TotalHorizontal:

                    totalPlane = rule.HorizontalTotalDimensionSide == VerticalDirection.Bottom ? mbi.Planes.Bottom : mbi.Planes.Top;
                    totalLine = rule.HorizontalTotalDimensionSide == VerticalDirection.Bottom ? mbi.Lines.Bottom : mbi.Lines.Top;
                    break;
                case MeasurementCategory.TotalVertical:
                    totalPlane = rule.VerticalTotalDimensionSide == HorizontalDirection.Left ? mbi.Planes.Left : mbi.Planes.Right;
                    totalLine = rule.VerticalTotalDimensionSide == HorizontalDirection.Left ? mbi.Lines.Left : mbi.Lines.Right;
                    break;
                // Any other category leaves the plane and line null.
                default:
                    break;
            }

            // Always returns a new pair, never null, even when both members are null.
            return new MeasurementBoundingInfoPair() { P = totalPlane, L = totalLine };
        }


        /// <summary>
        /// Starts a Sloped chain from the side's two extreme references, then adds non-interfering
        /// points from each valid cut's faces. Each reference outside all cuts is then added one at
        /// a time, giving one measurement per side or none.
        /// </summary>
        private List<Measurement> MeasureSideDimensions(
            MeasurementBoundingInfo mbi,
            MeasurementBoundingInfoPair sideMbi,
            ParsedBeamWithCutsAndReferences parsedBeam,
            List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane,
            List<PointAndReferenceEdgeFaceInfo> notUsedReferencesByCuts)
        {
            var result = new List<Measurement>();
            try
            {             
                var referencesOnSide = _referencesLookup.FindFarestReferences(sideMbi.L.Direction, sideMbi.P.Normal);
                if (!referencesOnSide.IsNullOrEmptyIList() && referencesOnSide.Count == 2)
                {
                    var measurement = new Measurement(sideMbi.L.Direction, sideMbi.P.Normal)
                    {
                        MeasurementCategoryType = MeasurementCategory.Sloped
                    };
                    referencesOnSide.ForEach(r => { measurement.Add(r.Point, r.ReferenceAPI); });

                    measurement.MeasureLine = sideMbi.L;

                    // Cut points are added only when the rule's cut settings include cuts.
                    // References outside cuts are added regardless.
                    if (_measureRule.CutsSettings.IncludeCuts)
                    {
                        foreach (ICut cut in parsedBeam.Cuts)
                        {
                            // Opening cuts were already removed from this list, and
                            // IsValidCutForSide would also reject them. Cuts without a position or
                            // without CutData are skipped.
                            if (cut.Position != CutPosition.None && IsValidCutForSide(parsedBeam, cut, mbi, sideMbi) && cut.CutData != null)
                            {
                                // Matches by face GUID. References without face info never match,
                                // so edge-only references do not join a cut's group.
                                var referencesByCutFaces = referencesOnViewPlane.FindAll(x => cut.CutData.AllFaces.Any(fi => x.FI != null && fi.GUID == x.FI.GUID));
                                if (referencesByCutFaces.Any())
                                {
                                    // The lookup picks from this cut's references, with all
                                    // view-plane references passed as context, in the side's line
                                    // direction and plane normal.
                                    var referencesFarest = _referencesLookup.FindNonIterferingReferences(
                                        sideMbi.L.Direction,
                                        sideMbi.P.Normal,
                                        referencesByCutFaces,
                                        referencesOnViewPlane, true);
                                    if(!referencesFarest.IsNullOrEmptyIList())
                                    {
                                        referencesFarest.ForEach(r => { measurement.Add(r.Point, r.ReferenceAPI); });
                                    }
                                }
                            }
                        }
                    }

                    if (!notUsedReferencesByCuts.IsNullOrEmptyIList())
                    {
                        // Each outside reference is passed in its own single-item list, so one
                        // that the lookup rejects does not affect the others.
                        foreach (var referencesByCutFace in notUsedReferencesByCuts)
                        {
                            var referencesFarest = _referencesLookup.FindNonIterferingReferences(
                                        sideMbi.L.Direction,
                                        sideMbi.P.Normal,
                                        new List<PointAndReferenceEdgeFaceInfo>() { referencesByCutFace },
                                        referencesOnViewPlane, true);
                            if (!referencesFarest.IsNullOrEmptyIList())
                            {
                                referencesFarest.ForEach(r => { measurement.Add(r.Point, r.ReferenceAPI); });
                            }
                        }
                    }

                    // Added only after all points are collected. An exception anywhere above loses
                    // this side's whole measurement and returns an empty list.
                    result.Add(measurement);
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Returns false for opening cuts and true for every other cut. The beam and bounding
        /// arguments are not consulted, and an exception from IsOpeningCut gives false.
        /// </summary>
        private bool IsValidCutForSide(
            ParsedBeamWithCutsAndReferences parsedBeam,
            ICut cut,
            MeasurementBoundingInfo mbi,
            MeasurementBoundingInfoPair sideMbi)
        {
            try
            {
                if (cut.IsOpeningCut())
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// For each non-void cut with a position and CutData, it finds the beam's bounding plane at
        /// that position. It keeps the cut-face references whose normals show in the view plane as
        /// something other than that plane's normal, and measures those faces with the general
        /// measurer as Standard.
        /// </summary>
        private IEnumerable<Measurement> MeasureCutsSeparateFaces(
          MeasurementBoundingInfo mbi,
          ParsedBeamWithCutsAndReferences parsedBeam,
          List<PointAndReferenceEdgeFaceInfo> referencesOnViewPlane,
          List<PointAndReferenceEdgeFaceInfo> notUsedReferencesByCuts)
        {
            var result = new List<Measurement>();
            try
            {
                if (_measureRule.CutsSettings.IncludeCuts)
                {
                    // One try wraps the whole loop, so an exception from one cut ends processing
                    // and returns the measurements from earlier cuts.
                    foreach (ICut cut in parsedBeam.Cuts)
                    {
                        // Void cuts, cuts without a position and cuts without CutData are
                        // skipped.
                        if (cut.Position != CutPosition.None && cut.Type != CutType.Void && cut.CutData != null)
                        {
                            // Cuts whose position has no bounding plane are skipped.
                            var beamSideFace = parsedBeam.BP.GetBoundingPlaneByPosition(cut.Position);
                            if (beamSideFace != null)
                            {

                                var referencesByCutFaces = referencesOnViewPlane.FindAll(x => cut.CutData.AllFaces.Any(fi => x.FI != null && fi.GUID == x.FI.GUID));
                                var referencesByCutFacesAlmostPerpendToViewPlane = new List<PointAndReferenceEdgeFaceInfo>();
                                foreach (var referencesByCutFace in referencesByCutFaces)
                                {
                                    // FI is non-null here because the GUID filter above requires
                                    // it. The face normal is projected onto the view plane.
                                    var projVectorOnVeiw = referencesByCutFace.FI.N.GetVectorOnPlane(mbi.Planes.ViewPlane);

                                    // A zero projection means the normal runs along the view-plane
                                    // normal. The second test compares as points, so only a
                                    // projection equal to beamSideFace.Normal in both direction
                                    // and length is rejected.
                                    if (projVectorOnVeiw != null &&
                                        !projVectorOnVeiw.IsTwoPointsEqualByDoubleComparison(XYZ.Zero) &&
                                        !projVectorOnVeiw.IsTwoPointsEqualByDoubleComparison(beamSideFace.Normal))
                                    {
                                        referencesByCutFacesAlmostPerpendToViewPlane.Add(referencesByCutFace);
                                    }
                                }

                                if (!referencesByCutFacesAlmostPerpendToViewPlane.IsNullOrEmptyIList())
                                {
                                    // Only the face infos of the kept references are converted and
                                    // measured, not every face of the cut.
                                    var faces = FaceInfo.ConvertToFaceAndTransfoms(referencesByCutFacesAlmostPerpendToViewPlane.Select(x=> x.FI).ToList());
                                    if (!faces.IsNullOrEmptyIList())
                                    {
                                        var measurementInfos = MeasureFacesByGeneralMeasurer(faces);
                                        if(!measurementInfos.IsNullOrEmptyIList())
                                        {
                                            // Standard sets the smallest offset step in
                                            // GetOffsetCoeficient.
                                            measurementInfos.ForEach(x => { x.MeasurementCategoryType = MeasurementCategory.Standard; });
                                            result.AddRange(measurementInfos);

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Measures each opening cut whose bounding plane at its position is parallel to the
        /// view-plane normal in either direction. All faces of the cut are passed to the general
        /// measurer and the results are tagged Opening.
        /// </summary>
        private List<Measurement> MeasureOpeningDimensions(
            MeasurementBoundingInfo mbi,
            ParsedBeamWithCutsAndReferences parsedBeam,
            List<ICut> openingCuts)
        {
            var result = new List<Measurement>();
            try
            {
                // The try encloses the loop, so a failing opening stops the remaining ones and
                // returns what was collected.
                foreach (ICut cut in openingCuts)
                {
                    var beamSideFace = parsedBeam.BP.GetBoundingPlaneByPosition(cut.Position);
                    if (beamSideFace != null && beamSideFace.Normal.AreEqualInAnyDirection(mbi.Planes.ViewPlane.Normal))
                    {

                        // CutData may be null here; the null-conditional passes null on to
                        // ConvertToFaceAndTransfoms.
                        var faces = FaceInfo.ConvertToFaceAndTransfoms(cut.CutData?.AllFaces);
                        if (!faces.IsNullOrEmptyIList())
                        {
                            var measurementInfos = MeasureFacesByGeneralMeasurer(faces);
                            if (!measurementInfos.IsNullOrEmptyIList())
                            {
                                measurementInfos.ForEach(x => { x.MeasurementCategoryType = MeasurementCategory.Opening; });
                                result.AddRange(measurementInfos);

                            }
                        }

                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Runs the view's general measurer over the faces and removes duplicate measurements with
        /// a HashSet and an equality comparer. If any face is a CylindricalFace, the arc comparer
        /// is used for the whole set. Returns an empty list when there are no measurements or an
        /// exception occurs.
        /// </summary>
        private List<Measurement> MeasureFacesByGeneralMeasurer(List<FaceAndTransfom> facesAndTransfoms)
        {
            var result = new List<Measurement>();
            try
            {
                var cutMeasurements = _generalFacesMeasurer.MeasureFaces(facesAndTransfoms);

                // A null Measurements collection throws here, and the catch turns that into an
                // empty result.
                if (cutMeasurements.Measurements.Any())
                {
                    HashSet<Measurement> uniqueMeasurements = new HashSet<Measurement>(new MeasurementEqualityComparer());
                    if (facesAndTransfoms.Any(f => f.Face is CylindricalFace))
                    {
                        // One cylindrical face is enough to switch the comparer for every
                        // measurement in this batch.
                        uniqueMeasurements = new HashSet<Measurement>(new MeasurementOnlyArcsEqualityComparer());
                    }
                    cutMeasurements.Measurements.ForEachExt(m => { uniqueMeasurements.Add(m); });
                    result.AddRange(uniqueMeasurements.ToList());
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Sets the dimension type from the rule, then moves each measurement by its category
        /// offset and asks the dimensioner to create it. Null results are skipped.
        /// </summary>
        private List<Dimension> CreateDimensions(List<Measurement> allMeasurements)
        {
            var dimensions = new List<Dimension>();
            try
            {
                _dimensionsCreator.DimensionType = _dimensionTypeProvider.GetDimensionType(_measureRule.DimensionType.Id);

                var snapDist = 0.0;
                // snapDist stays 0.0 when the Do callback does not run, and then every offset
                // vector is zero.
                Maybe<DimensionType>.Some(_dimensionsCreator.DimensionType)
                    .Do(d =>
                    {
                        snapDist = d.GetSnapDistance();
                    });

                foreach (var measurement in allMeasurements)
                {
                    // The inner try means one failing measurement is skipped and the rest are
                    // still dimensioned.
                    try
                    {
                        var offsetCoeficient = GetOffsetCoeficient(measurement, snapDist);

                        // Move changes the measurement itself, so the same Measurement objects are
                        // left offset after this call.
                        measurement.Move(offsetCoeficient);

                        Dimension d = _dimensionsCreator.CreateDimension(_view, measurement);
                        if (d != null)
                        {
                            dimensions.Add(d);
                        }
                    }

                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }

            return dimensions;
        }

        /// <summary>
        /// Returns Direction * snapDist * (baseOffset + sign * multiplier) * view scale. Totals use
        /// multiplier 3, Sloped 2, Standard 1, and openings use their own base offset with sign -1.
        /// Example: BaseOffset 1, snapDist 0.01 and scale 50 give a coefficient of 4 for a total,
        /// so 0.01 * 4 * 50 = 2 times Direction. With the same settings a Sloped chain gets 1.5
        /// times and a Standard one 1 times.
        /// </summary>
        private XYZ GetOffsetCoeficient(Measurement measurement, double snapDist)
        {
            double baseOffset = 1.0;
            double additionalSignOffset = 1.0;
            int refMultiplyer = 1;
            switch (measurement.MeasurementCategoryType)
            {
                case MeasurementCategory.TotalHorizontal:
                case MeasurementCategory.TotalVertical:
                    refMultiplyer = 3;
                    baseOffset = _measureRule.BaseOffset;
                    break;
                case MeasurementCategory.Opening:
                    baseOffset = _measureRule.OpeningSettings.BaseOffset;
                    additionalSignOffset = -1.0;
                    break;
                case MeasurementCategory.Sloped:
                    refMultiplyer = 2;
                    baseOffset = _measureRule.BaseOffset;
                    break;
                case MeasurementCategory.Standard:
                default:
                    baseOffset = _measureRule.BaseOffset;
                    break;
            }

            // For the same base offset, the steps keep totals outermost, then sloped side chains,
            // then standard ones. An opening sits one step below its own base offset.
            var userOffsetCoeficient = baseOffset + additionalSignOffset * (refMultiplyer);
            // The result also scales with the length of measurement.Direction.
            return measurement.Direction * snapDist * userOffsetCoeficient * _viewScale;
        }

        /// <summary>
        /// Applies the same view-direction test that Measure runs inline on the beam's side planes.
        /// </summary>
        private bool IsPlaneFacingView(Plane sp) => sp.Normal.IsVectorsEqualAnySideByPointCompare(_view.ViewDirection);
    }
}

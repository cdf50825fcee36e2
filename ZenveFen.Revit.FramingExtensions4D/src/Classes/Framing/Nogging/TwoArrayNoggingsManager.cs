/*
 * Computes nogging (blocking) segments for one frame from one or two configured arrays, from
 * vertical-free nogging line sources, or from a single curve. InitData stores the host profile,
 * opening boxes and managers, then derives the shared values unless structural filters skip the
 * frame. Those values are the calculated outer profile, the array and curve directions, the lowest
 * and highest frame points, two reference planes, nogging height, minimum spacing and length, and,
 * when both arrays are active with different directions, limits that narrow the two arrays against
 * each other. The CalculateNeededNoggings overloads then produce start points along those limits
 * and pass each one to BlockingUpdater.TryAddNogging, which appends HorizontalFrameSegment
 * results. InitData must run before any calculation because the calculations read the fields it
 * sets. GetOffset and the siding paths can also write back into the ArrayNoggings objects passed
 * to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using XYZ = Autodesk.Revit.DB.XYZ;
using Result = Autodesk.Revit.UI.Result;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{

    /// <summary>
    /// Holds per-frame state shared by all calculation overloads. GetArrayLimit, the single-array
    /// CalculateNeededNoggings overload and GetBoundingPlanesOfPlateIfDiagonal are virtual, and
    /// many fields are protected, so a derived type sees them and can replace those members.
    /// </summary>
    public class TwoArrayNoggingsManager
    {
        /// <summary>
        /// Chooses how CalculateArrayLimitsIfSetFromBothSides splits the frame between two opposed
        /// arrays. It is readonly with an initializer and is not set in the constructor, so it
        /// keeps this value for the object's lifetime.
        /// </summary>
        private readonly ArrayNoggingsLimitType _limitationType = ArrayNoggingsLimitType.OneFromArray1OneFromArray2;
        /// <summary>
        /// Offset of the first nogging along the array direction for the array being processed. The
        /// single-array CalculateNeededNoggings overload sets it through GetOffset, the siding and
        /// container paths shift it temporarily by half the nogging height, and AddSequentaly reads
        /// it as its base offset.
        /// </summary>
        protected double _currentArrayOffset;
        private FrameAsCurveModel _blockingProffile;
        /// <summary>
        /// Outer profile of the frame (top, bottom, vertical and opening curves) that TryAddNogging
        /// intersects against. The vertical-free overloads shorten some of its curves in place, so
        /// those changes persist for later calls on this object.
        /// </summary>
        protected CalculatedOutterProfile _calculated;
        /// <summary>
        /// Second profile, built without long noggings and with studs created by openings ignored.
        /// It is computed only when CrossTopBottomToStud is off; otherwise it stays null, and
        /// TryAddNogging receives null.
        /// </summary>
        private CalculatedOutterProfile _calculatedForCrossTopBottomToStudCheck;
        protected readonly FramingHost _frameHost;
        protected readonly NoggingInfo _noggingInfo;
        protected readonly TotalFrame Frame;
        private HostObjectProfileInLayer _frameHostProfile;
        /// <summary>
        /// Size of the nogging along the frame's bottom-to-top direction, taken from the block's
        /// custom join. The code halves it in many places to move between a nogging's edge and its
        /// center.
        /// </summary>
        private double _noggingHeight;
        /// <summary>
        /// Set by InitData and passed unchanged to TryAddNogging by every overload except the
        /// VerticalFreeNoggingCalculator one, which passes empty lists instead.
        /// </summary>
        public List<OrientedXYZBox> _openingBoxes;
        public List<OrientedXYZBox> _openingBoxesRealHeight;
        private double _minSpacing;
        private double _minLengthOfNogging;
        /// <summary>
        /// Direction in which successive noggings of an array advance. It is the wall start-to-end
        /// direction for vertical noggings and the datum bottom-to-top direction otherwise, and
        /// _neededCurveDirection is always the other of the two.
        /// </summary>
        public XYZ _arrayBottomToTopDirection;
        protected XYZ _frameBottomToTopDirection;
        protected WallFramingManager _frameManager;
        protected FramingUpdater _framingUpdater;
        /// <summary>
        /// Extremes of _calculated along the array direction. They may be overridden for roofs and
        /// for single vertical noggings, then adjusted by FixLowestHighest, and every array limit
        /// starts or ends at these points.
        /// </summary>
        protected XYZ _lowestP;
        protected XYZ _highestP;
        protected XYZ _neededCurveDirection;
        /// <summary>
        /// Reference planes through _highestP. AddSequentaly projects the start-to-limit vector
        /// onto _tspPlane, and both planes are passed to the container min/max calculation and to
        /// FixLowestHighest.
        /// </summary>
        protected Plane _tspPlane;
        protected Plane _tspPlane2;
        /// <summary>
        /// Cached only when both arrays are active with different directions. While either is null,
        /// GetArrayLimits builds fresh limits on each call.
        /// </summary>
        private ArrayNoggingsLimits _array1Limits;
        private ArrayNoggingsLimits _array2Limits;
        private readonly ConfigurationType _ct;
        /// <summary>
        /// Set by EvaluateFilters. When it is true, InitData leaves the profile, directions,
        /// heights and limits uncomputed.
        /// </summary>
        protected bool _skipAllNoggings = false;
        private readonly bool _useLongNoggings;
        private FramePolygon _framePolygon;
        protected double _frameHostSlope;
        private NoggingsManager _nm;

        /// <summary>
        /// Stores references only; no geometry is computed until InitData. nm must be non-null
        /// because its settings are read directly for _useLongNoggings. _noggingInfo is the object
        /// nm.Settings.Settings returned, so changes made to it here, for example by the
        /// vertical-free overloads, are seen through nm as well.
        /// </summary>
        public TwoArrayNoggingsManager(NoggingsManager nm, FramingHost frameHost, FramePolygon framePolygon, TotalFrame frame, ConfigurationType ct)
        {
            _nm = nm;
            _frameHost = frameHost;
            Frame = frame;
            _noggingInfo = nm?.Settings.Settings;
            _ct = ct;
            // Long noggings are the inverse of the short-noggings setting. GetUseLongNoggings can
            // still turn them off when bays are used.
            _useLongNoggings = !nm.Settings.Settings.UseShortNoggings;
            _framePolygon = framePolygon;
        }

        /// <summary>
        /// Must be called once before any CalculateNeededNoggings overload. The optional filters
        /// and curve transform are forwarded to the FrameAsCurveModel that builds _calculated.
        /// isSecondaryStudSystem and isSplitStuds only affect that profile calculation.
        /// </summary>
        public void InitData(HostObjectProfileInLayer frameHostProfile, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, WallFramingManager wallFramingMngr, FramingUpdater framingUpdater, Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter = null, Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null, Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null, bool isSecondaryStudSystem = false, bool isSplitStuds = false)
        {
            _frameHostProfile = frameHostProfile;
            _openingBoxes = openingBoxes;
            _openingBoxesRealHeight = openingBoxesRealHeight;
            _frameManager = wallFramingMngr;
            _framingUpdater = framingUpdater;
            // AddSequentaly reads _frameHostSlope to stretch spacing when noggings are not rotated
            // by slope.
            _frameHostSlope = Frame.CommonWallFrameInfo.FrameHostSlope;
            CalulateIntermediateValues(additionalHorizontalElementFilter, filterNoggingManagers, transformAdditionalSplitCrossedStudsCurve, isSecondaryStudSystem, isSplitStuds);
        }

        #region Itenal calculation members

        /// <summary>
        /// The order of steps matters. Filters run first, so a skipped frame does no geometry work.
        /// _calculated must exist before CalculateDirectionAndLocationIntermediateValues reads its
        /// lowest and highest points. _noggingHeight, set after those, must exist before
        /// CalculateArrayLimitsIfSetFromBothSides, which uses half of it to place limits.
        /// </summary>
        private void CalulateIntermediateValues(Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter = null, Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null, Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null, bool isSecondaryStudSystem = false, bool isSplitStuds = false)
        {
            EvaluateFilters();
            if (!_skipAllNoggings)
            {
                // Builds the main profile model. The long-nogging flag comes from
                // GetUseLongNoggings, and the remaining filters and transform from InitData are
                // passed through unchanged.
                _blockingProffile = new FrameAsCurveModel(_noggingInfo, _frameHost.Document, Frame, _frameHostProfile.ProfilePlane, _frameManager, _framingUpdater,
                                GetUseLongNoggings(), true, false, false, false, true, ExtendOpeningUtils.IsSupportStudFromOpeningHorizontalExtension, additionalHorizontalElementFilter, filterNoggingManagers, transformAdditionalSplitCrossedStudsCurve);
                // For each wall end, short noggings are placed inside the join only when three
                // things hold: short noggings are on, bay settings are active, and the bay count
                // utilities report that end as set to place noggings inside the join.
                Predicate<EndFrameSegment> useShortNogginsAtPossitionBay = sideSegment
                    =>
                {
                    return _noggingInfo.UseShortNoggings && _noggingInfo.BaySettingsAreActive()
                            && BayCountUtils.IsWallEndSetAsPlaceNoggingsInsideJoin(sideSegment, _noggingInfo.BayPossition);
                };
                _calculated = _blockingProffile.GetCalculated(isSplitStuds, false, isSecondaryStudSystem, useShortNogginsAtPossitionBay);
                CalculateDirectionAndLocationIntermediateValues();
                // The extra profile, without long noggings and with opening studs ignored, is
                // needed only when noggings may not cross top and bottom plates to studs.
                // TryAddNogging receives it in every overload.
                if (!_noggingInfo.CrossTopBottomToStud)
                {
                    const bool useLongNoggings = false;
                    const bool ignoreStudsCreatedByOpenings = true;
                    FrameAsCurveModel profileNoCrossedTopBottom = new FrameAsCurveModel(_noggingInfo, _frameHost.Document, Frame, _frameHostProfile.ProfilePlane, _frameManager, _framingUpdater,
                        useLongNoggings, ignoreStudsCreatedByOpenings);
                    _calculatedForCrossTopBottomToStudCheck = profileNoCrossedTopBottom.GetCalculated();
                }
                // Nogging height is the custom join's dimension along the frame's bottom-to-top
                // direction for the current layer width. A missing block setting reaches the
                // analyzer as null.
                CustomJoinDimensionAnalyzer cjda = new CustomJoinDimensionAnalyzer(_nm?.Settings?.Block?.Block,
                                Frame.GetCurrentLayerWidth(), _frameHost.Document);
                _noggingHeight = cjda.GetCustomDimension(Frame.CommonWallFrameInfo.FrameV.BottomToTop, Frame.CommonWallFrameInfo.FrameV.Normal, false);
                // Min Spacing is read from the first symbol of the block definition for the
                // current layer width. On siding configurations, a value equal to zero later
                // switches useZeroSpacing on.
                _minSpacing = FramingParameterUtils.GetParameterValueAsDoubleNotNullable(_nm?.Settings?.Block?.Block?.Definition?.GetFirstSymbol(_frameHost.Document, Frame.GetCurrentLayerWidth()), "Min Spacing");
                // Vertical nogging types use the vertical-nogging minimal distance instead of the
                // generic nogging one. The value is forwarded to TryAddNogging.
                _minLengthOfNogging = Frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.NoggingStud);
                if (StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType)) { _minLengthOfNogging = Frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.VerticalNoggingStud); }
                // Runs last because it relies on _lowestP, _highestP, _arrayBottomToTopDirection
                // and _noggingHeight.
                CalculateArrayLimitsIfSetFromBothSides();
            }
        }

        /// <summary>
        /// Bay-driven long noggings override the stored preference. When LongBayCountManager uses
        /// bays, the profile is built as if long noggings were off.
        /// </summary>
        private bool GetUseLongNoggings()
        {
            if (LongBayCountManager.UseBaysForLongNoggings(_noggingInfo))
            {
                return false;
            }
            return _useLongNoggings;
        }

        /// <summary>
        /// Acts only when both arrays have a direction, the directions differ, and each array has
        /// at least one nogging. Each array then gets its own limits, and the two limits are
        /// narrowed so the arrays do not cover the same stretch.
        /// </summary>
        protected void CalculateArrayLimitsIfSetFromBothSides()
        {
            if (_noggingInfo.Array1.ArrayDirection != ArrayFromTopBottom.None && _noggingInfo.Array2.ArrayDirection != ArrayFromTopBottom.None && _noggingInfo.Array1.ArrayDirection != _noggingInfo.Array2.ArrayDirection && _noggingInfo.Array1.Number > 0 && _noggingInfo.Array2.Number > 0)
            {
                _array1Limits = GetArrayLimits(_noggingInfo.Array1);
                _array2Limits = GetArrayLimits(_noggingInfo.Array2);
                switch (_limitationType)
                {
                    case ArrayNoggingsLimitType.MiddleOfFrame:
                        {
                            Line unbounded1 = LineUtils.NewLineUnbound(_lowestP, _arrayBottomToTopDirection);
                            XYZ middlePoint1 = PointUtils.GetMiddlePoint(_lowestP, ProjectionUtils.GetPointProjected(unbounded1, _highestP));
                            _array1Limits.MaxPoint = middlePoint1;
                            _array2Limits.MaxPoint = middlePoint1;
                        }
                        break;
                    case ArrayNoggingsLimitType.OneFromArray1OneFromArray2:
                        {
                            // The bottom array is Array1 unless Array1 runs from the top, in which
                            // case the roles swap. The limit objects swap with them, so the
                            // narrowing writes to the matching cache. Example: Array1 FromTop and
                            // Array2 FromBottom makes Array2 the bottom array.
                            var bottomArray = _noggingInfo.Array1;
                            var topArray = _noggingInfo.Array2;
                            ArrayNoggingsLimits bottomArrayLimits = _array1Limits;
                            ArrayNoggingsLimits topArrayLimits = _array2Limits;
                            if (_noggingInfo.Array1.ArrayDirection.IsFromTop())
                            {
                                bottomArrayLimits = _array2Limits;
                                topArrayLimits = _array1Limits;
                                bottomArray = _noggingInfo.Array2;
                                topArray = _noggingInfo.Array1;
                            }
                            CalculateLimitsFromBothSides(bottomArray, topArray, bottomArrayLimits, topArrayLimits);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Vertical noggings lie along the bottom-to-top direction and are arrayed along the wall;
        /// horizontal noggings are the reverse. The extremes are then taken from _calculated along
        /// the array direction.
        /// </summary>
        protected void CalculateDirectionAndLocationIntermediateValues()
        {
            _frameBottomToTopDirection = _frameManager.DatumPlane.BottomToTop;
            if (StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType))
            {
                _neededCurveDirection = _frameManager.DatumPlane.BottomToTop;
                _arrayBottomToTopDirection = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            }
            else
            {
                _neededCurveDirection = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                _arrayBottomToTopDirection = _frameManager.DatumPlane.BottomToTop;
            }

            _lowestP = _calculated.GetLowestPoint(_frameHost.Document, _arrayBottomToTopDirection);
            _highestP = _calculated.GetHighestPoint(_frameHost.Document, _arrayBottomToTopDirection);
            // On roofs with horizontal noggings, this applies when either array measures offsets
            // vertically or horizontally. The highest point is then replaced by the top-curve
            // endpoint of the slope-rotated frame that sorts furthest along the frame
            // bottom-to-top direction.
            if (GLOBAL_STATE.IsRoof() && StudTypeUtilities.IsHorizontalNogging(_noggingInfo.StudsType) && _frameManager.ModifiedByRotateBySlopeButNotByOffsets != null)
            {
                if(_noggingInfo.Array1.OffsetCalculationType.IsVertical() || _noggingInfo.Array2.OffsetCalculationType.IsVertical() || _noggingInfo.Array1.OffsetCalculationType.IsHorizontal() || _noggingInfo.Array2.OffsetCalculationType.IsHorizontal() )
                {
                    var topPoints = _frameManager.ModifiedByRotateBySlopeButNotByOffsets.TopCurves.SelectMany(z => z.GetEndPoints().ToList()).ToList();
                    topPoints.Sort(new XYZ_ByDirectionComparer(_frameBottomToTopDirection));
                    _highestP = topPoints.LastOrDefault();
                }
            }
            // Outside siding, a single vertical nogging array spans from the left frame side
            // coordinate to the right one at the zero position, instead of using the profile
            // extremes.
            if (StudTypeUtilities.IsVerticalNoggingSingle(_noggingInfo.StudsType) && !ConfigurationTypeUtils.IsSidingConfiguration(_ct))
            {
                //[ - single nogging is in center and we dont wanna offset it and changing begining point may cause it
                XYZ csl =
                    TotalFrameUtils.GetFrameSideCoordinateAtZeroPossition(
                        _frameManager, FrameSide.Left);
                XYZ csr =
                    TotalFrameUtils.GetFrameSideCoordinateAtZeroPossition(
                        _frameManager, FrameSide.Right);
                _lowestP = csl;
                _highestP = csr;
            }
            // Both planes pass through _highestP. The first is built from the nogging curve
            // direction, and the second from the wall start-to-end and bottom-to-top directions.
            // FixLowestHighest may then move either extreme by ref, so limits built later use the
            // adjusted points.
            _tspPlane = PlaneUtils.NewPlane(_neededCurveDirection, _highestP);
            _tspPlane2 = PlaneUtils.NewPlane(Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameManager.DatumPlane.BottomToTop, _highestP);

            DistanceToPlaneUtils.FixLowestHighest(_arrayBottomToTopDirection, ref _lowestP, ref _highestP, _tspPlane, _tspPlane2);
        }

        /// <summary>
        /// Runs once, first in the intermediate calculation. When it sets the skip flag, the
        /// single-array overload and both vertical-free overloads return empty lists.
        /// </summary>
        private void EvaluateFilters()
        {
            if (_noggingInfo.StructuralFilter != FrameHostStructuralFilter.Always)
            {
                bool isStructural = _frameHost.ParentHost.IsBearing();
                // Structural-only skips non-structural hosts and non-structural-only skips
                // structural hosts. The filter Always leaves _skipAllNoggings false.
                _skipAllNoggings = _noggingInfo.StructuralFilter == FrameHostStructuralFilter.Structural && !isStructural ||
                                   _noggingInfo.StructuralFilter == FrameHostStructuralFilter.NonStructutral && isStructural;
            }
        }

        /// <summary>
        /// Narrows two opposed arrays so that neither reaches past the other's noggings; each array
        /// starts at its start point plus its resolved offset. Trace along the bottom-to-top axis
        /// with a frame from 0 to 3000, offsets of 100, spacing 600 and height 50. The first
        /// noggings at 100 and 2900 set the top limit to 100 and the bottom limit to 2900. At i =
        /// 2, the bottom nogging at 700 sets the top limit to 725, and the top nogging at 2300 sets
        /// the bottom limit to 2275.
        /// </summary>
        private void CalculateLimitsFromBothSides(ArrayNoggings bottomArray, ArrayNoggings topArray, ArrayNoggingsLimits bottomArrayLimits, ArrayNoggingsLimits topArrayLimits)
        {
            // spaces between noggings is in big problem - let say we use end of noggings to calculate the limit point
            // - then the number of noggings may be not same - better if we use noggings centers - but then we can add one noggings more
            // - so we should always decrease half of nogging height
            double bottomOffset = GetOffset(bottomArray);
            double topOffset = GetOffset(topArray);
            XYZ realBottomStartPoint = bottomArrayLimits.StartPoint + bottomArrayLimits.ArrayDirection * bottomOffset;
            XYZ realTopStartPoint = topArrayLimits.StartPoint + topArrayLimits.ArrayDirection * topOffset;
            // The first nogging of the bottom array caps the top array only while it still lies
            // before the bottom array's own limit, that is, while the vector from it to the limit
            // matches the array direction.
            bool isInActiveBox = VectorUtils.IsVectorsEqual(realBottomStartPoint.GetVector(bottomArrayLimits.MaxPoint), bottomArrayLimits.ArrayDirection);
            if (isInActiveBox)
            {
                topArrayLimits.MaxPoint = realBottomStartPoint;
            }

            bool isInActiveBox2 = VectorUtils.IsVectorsEqual(realTopStartPoint.GetVector(topArrayLimits.MaxPoint), topArrayLimits.ArrayDirection);
            if (isInActiveBox2)
            {
                bottomArrayLimits.MaxPoint = realTopStartPoint;
            }
            // The loop starts at 2 because the first nogging of each array is handled above. An
            // array with fewer noggings stops advancing once its count is passed, while the other
            // array continues.
            int maxNumOfNoggings = Math.Max(bottomArray.Number, topArray.Number);
            double topHalfHeight = _noggingHeight / 2d;
            double botHalfHeight = _noggingHeight / 2d;
            for (int i = 2; i <= maxNumOfNoggings; i++)
            {
                if (i <= bottomArray.Number)
                {
                    realBottomStartPoint = realBottomStartPoint + bottomArrayLimits.ArrayDirection * bottomArray.Spacing;
                    // The nogging's far edge, its point plus half the height, must lie before or
                    // on the limit. Only then is the other array's limit moved to that edge.
                    bool isInLimitsSide1 = VectorUtils.IsVectorsEqualOrZero(
                         (realBottomStartPoint + bottomArrayLimits.ArrayDirection * botHalfHeight).GetVector(
                            bottomArrayLimits.MaxPoint), bottomArrayLimits.ArrayDirection);
                    if (isInLimitsSide1)
                    {
                        topArrayLimits.MaxPoint = realBottomStartPoint + bottomArrayLimits.ArrayDirection * topHalfHeight;
                    }
                }

                // Keeps the bottom array's limit from lying beyond the top array's limit along the
                // bottom direction, as judged by the vector helper.
                if (VectorUtils.IsPointGreatherThenInVector(topArrayLimits.MaxPoint, bottomArrayLimits.MaxPoint, bottomArrayLimits.ArrayDirection))
                {
                    bottomArrayLimits.MaxPoint = topArrayLimits.MaxPoint;
                }

                if (i <= topArray.Number)
                {
                    realTopStartPoint = realTopStartPoint + topArrayLimits.ArrayDirection * topArray.Spacing;
                    bool isInLimitsSide2 = VectorUtils.IsVectorsEqualOrZero(
                        (realTopStartPoint + topArrayLimits.ArrayDirection * botHalfHeight).GetVector(
                            topArrayLimits.MaxPoint), topArrayLimits.ArrayDirection);
                    if (isInLimitsSide2)
                    {
                        bottomArrayLimits.MaxPoint = realTopStartPoint + topArrayLimits.ArrayDirection * topHalfHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for one array. It resolves limits (the cached pair or fresh ones), stores
        /// the resolved offset in _currentArrayOffset for AddSequentaly and AddByContainers, then
        /// delegates. arrayNumber is only used by the single-vertical siding filter to find the
        /// other array; -1 skips that pairing.
        /// </summary>
        public virtual List<HorizontalFrameSegment> CalculateNeededNoggings(ArrayNoggings currentArray, int arrayNumber = -1)
        {
            if (_skipAllNoggings)
            {
                return new List<HorizontalFrameSegment>();
            }
            var arrayLimits = GetArrayLimits(currentArray);
            _currentArrayOffset = GetOffset(currentArray);
            return CalculateNeededNoggings(currentArray, arrayLimits, arrayNumber);
        }

        /// <summary>
        /// Returns the cached narrowed limits when the array Equals the settings' Array1 or Array2.
        /// Any other array, or an empty cache, falls back to GetArrayLimit, which builds a new
        /// object on every call.
        /// </summary>
        private ArrayNoggingsLimits GetArrayLimits(ArrayNoggings currentArray)
        {
            if (_array1Limits != null && _array2Limits != null)
            {
                if (currentArray.Equals(_noggingInfo.Array1))
                {
                    return _array1Limits;
                }
                if (currentArray.Equals(_noggingInfo.Array2))
                {
                    return _array2Limits;
                }
            }

            return GetArrayLimit(currentArray);
        }

        /// <summary>
        /// Builds limits from the profile extremes. None gives all-zero limits, the FromBottom
        /// variants run from low to high, FromMiddle runs from the midpoint to high, and the
        /// FromTop variants run from high to low with the negated direction. The fourth argument is
        /// always the unnegated bottom-to-top direction, and any other enum value returns null.
        /// </summary>
        protected virtual  ArrayNoggingsLimits GetArrayLimit(ArrayNoggings currentArray)
        {
            ArrayNoggingsLimits arrayLimits = null;
            bool isFromBottomCenter = currentArray.ArrayDirection.IsFromBottomWithCenter();
            switch (currentArray.ArrayDirection)
            {
                case ArrayFromTopBottom.None:
                    arrayLimits = new ArrayNoggingsLimits(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, isFromBottomCenter);
                    break;
                case ArrayFromTopBottom.FromBottom:
                case ArrayFromTopBottom.FromHigherElementInPairFromBottom:
                    arrayLimits = new ArrayNoggingsLimits(_lowestP, _highestP, _arrayBottomToTopDirection,
                        _arrayBottomToTopDirection, isFromBottomCenter);
                    break;
                case ArrayFromTopBottom.FromMiddle:
                    arrayLimits = new ArrayNoggingsLimits(PointUtils.GetMiddlePoint(_lowestP, _highestP),
                        _highestP, _arrayBottomToTopDirection, _arrayBottomToTopDirection, isFromBottomCenter);
                    break;
                case ArrayFromTopBottom.FromTop:
                case ArrayFromTopBottom.FromHigherElementInPairFromTop:
                    arrayLimits = new ArrayNoggingsLimits(_highestP, _lowestP, _arrayBottomToTopDirection.Negate(),
                        _arrayBottomToTopDirection, isFromBottomCenter);
                    break;
                default:
                    break;
            }

            return arrayLimits;
        }

        /// <summary>
        /// Same cases as GetArrayLimit, but with both ends pulled inside the plates. Example with
        /// low 0, high 3000, a bottom plate of 90 and a top plate of 180: FromBottom runs from 90
        /// to 2820, FromMiddle starts at 1455, and FromTop runs from 2820 down to 90.
        /// </summary>
        private ArrayNoggingsLimits GetArrayLimitIncludeTopBottomPlateB(ArrayNoggings currentArray)
        {
            ArrayNoggingsLimits arrayLimits = null;
            double bottomHeight = PlateFrameExtensionUtils.GetBottomPlateTotalHeight(Frame, _frameManager.FrameHost.Document);
            double topHeight = PlateFrameExtensionUtils.GetTopPlateTotalHeight(Frame, _frameManager.FrameHost.Document);
            bool isFromBottomCenter = currentArray.ArrayDirection.IsFromBottomWithCenter();
            switch (currentArray.ArrayDirection)
            {
                case ArrayFromTopBottom.None:
                    arrayLimits = new ArrayNoggingsLimits(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, isFromBottomCenter);
                    break;
                case ArrayFromTopBottom.FromBottom:
                case ArrayFromTopBottom.FromHigherElementInPairFromBottom:
                    arrayLimits = new ArrayNoggingsLimits(_lowestP + _arrayBottomToTopDirection * bottomHeight, _highestP + _arrayBottomToTopDirection.Negate() * topHeight,
                        _arrayBottomToTopDirection,
                        _arrayBottomToTopDirection, isFromBottomCenter);
                    break;
                case ArrayFromTopBottom.FromMiddle:
                    arrayLimits = new ArrayNoggingsLimits(
                        PointUtils.GetMiddlePoint(_lowestP + _arrayBottomToTopDirection * bottomHeight, _highestP + _arrayBottomToTopDirection.Negate() * topHeight),
                        _highestP + _arrayBottomToTopDirection.Negate() * topHeight,
                        _arrayBottomToTopDirection, _arrayBottomToTopDirection, isFromBottomCenter);
                    break;
                case ArrayFromTopBottom.FromTop:
                case ArrayFromTopBottom.FromHigherElementInPairFromTop:
                    arrayLimits = new ArrayNoggingsLimits(_highestP + _arrayBottomToTopDirection.Negate() * topHeight, _lowestP + _arrayBottomToTopDirection * bottomHeight,
                        _arrayBottomToTopDirection.Negate(),
                        _arrayBottomToTopDirection, isFromBottomCenter);
                    break;
                default:
                    break;
            }

            return arrayLimits;
        }

        #endregion

        #region Methods which calculate noggings

        /// <summary>
        /// Returns an empty list for a None direction. Any exception inside is caught, and the list
        /// assigned so far is returned. This overload uses _currentArrayOffset as it stands, so
        /// calling it directly skips the offset set by the single-array overload.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(ArrayNoggings currentArray, ArrayNoggingsLimits arrayLimits, int arrayNumber = -1)
        {
            List<HorizontalFrameSegment> horFrSegs = new List<HorizontalFrameSegment>();
            try
            {
                if (currentArray.ArrayDirection == ArrayFromTopBottom.None)
                {
                    return horFrSegs;
                }

                // For single vertical noggings with a join-type filter, each array is checked
                // against one wall end: a from-bottom array against the left end and a from-top
                // array against the right end.
                if (StudTypeUtilities.IsVerticalNoggingSingle(_noggingInfo.StudsType) && _noggingInfo.FrameHostJoinTypeFilter != WallJoinType.ALL)
                {
                    bool isArrayPassingWallEndsConnectionFilter = IsArrayPassingWallEndsConnectionFilter(currentArray);
                    var isSideways = ConfigurationTypeUtils.IsSidingConfiguration(_ct);
                    // In siding with a known array number, when both arrays pass or both fail, the
                    // from-bottom array is kept and the other dropped. Example: Array1 FromTop and
                    // Array2 FromBottom, both passing, drops Array1 and keeps Array2. When neither
                    // array runs from the bottom, the individual results stand.
                    if (isSideways && arrayNumber != -1)
                    {
                        var othArr = _noggingInfo.GetOtherArray(arrayNumber);
                        bool isOtherArrayPassingWallEndsConnectionFilter = IsArrayPassingWallEndsConnectionFilter(othArr);
                        var bothIn = isArrayPassingWallEndsConnectionFilter && isOtherArrayPassingWallEndsConnectionFilter;
                        var bothOut = !isArrayPassingWallEndsConnectionFilter && !isOtherArrayPassingWallEndsConnectionFilter;

                        if (bothIn || bothOut)
                        {
                            if (arrayNumber == 1)
                            {
                                if (currentArray.ArrayDirection.IsFromBottom())
                                {
                                    isArrayPassingWallEndsConnectionFilter = true;
                                }
                                else if (othArr.ArrayDirection.IsFromBottom())
                                {
                                    //include only from top
                                    isArrayPassingWallEndsConnectionFilter = false;
                                }
                            }
                            else
                            {
                                if (othArr.ArrayDirection.IsFromBottom())
                                {
                                    //dont include its opposite from top
                                    isArrayPassingWallEndsConnectionFilter = false;
                                }
                                else if (currentArray.ArrayDirection.IsFromBottom())
                                {
                                    isArrayPassingWallEndsConnectionFilter = true;
                                }
                            }
                        }
                    }

                    if (!isArrayPassingWallEndsConnectionFilter)
                    {
                        return horFrSegs;
                    }
                }

                // Vertical noggings in siding, with placement limited to anything other than All,
                // are placed per container through AddByContainers instead of the sequential path.
                bool cjdaForJoin = false;
                if (StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType) && ConfigurationTypeUtils.IsSidingConfiguration(_ct))
                {
                    if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.All)
                    {
                        cjdaForJoin = true;
                    }
                }
                bool isSiding = ConfigurationTypeUtils.IsSidingConfiguration(_ct);
                // useZeroSpacing is passed to AddSequentaly as its addLast flag. It is true only
                // in siding when Min Spacing equals zero.
                bool useZeroSpacing = false;
                if (ConfigurationTypeUtils.IsSidingConfiguration(_ct))
                {
                    useZeroSpacing = DoubleUtilities.IsDoublesEqual(_minSpacing, 0d);
                }
                if (!cjdaForJoin)
                {
                    var off = currentArray.Offset;
                    var off2 = _currentArrayOffset;
                    var spacing = currentArray.Spacing;
                    // Siding shifts the offset by half the nogging height, so the array is
                    // measured to nogging centers. Offset, Spacing and _currentArrayOffset are
                    // restored after placement; Number, recomputed below, keeps its new value.
                    if (isSiding)
                    {
                        //centers needs so as nogging corner point and the others form array lines intersect themselves 
                        currentArray.Offset = off2 + _noggingHeight / 2d;
                        _currentArrayOffset += _noggingHeight / 2d;

                        if (StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType))
                        {
                            // Vertical siding noggings use one container taken from the frame, and
                            // no segments are produced when none is found. The container limits
                            // replace arrayLimits, and Number and Spacing are refit to them using
                            // Min Spacing.
                            ContainerOfNoggingsCalculator cnof = new ContainerOfNoggingsCalculator(_frameManager, _frameHost.Document, _frameHostProfile);
                            ContainerOfNoggings containerNoggings = cnof.CalculateSingleVerticalContainerFromFrame();
                            if (containerNoggings != null)
                            {
                                ArrayNoggingsLimits conLim = GetContainerArrayLimits(containerNoggings, arrayLimits);
                                double spac = currentArray.Spacing;
                                currentArray.Number = ContainerOfNoggings.CalculateNumberOfElements(
                                    currentArray,
                                    conLim,
                                    ref spac,
                                    _minSpacing
                                    );
                                currentArray.Spacing = spac;
                                horFrSegs = AddSequentaly(currentArray, conLim, useZeroSpacing);
                            }
                        }
                        else
                        {
                            // Horizontal siding arrays are measured between the plates' inner
                            // faces, and Number and Spacing are refit to that span.
                            if (ConfigurationTypeUtils.IsSidingConfiguration(_ct))
                            {
                                arrayLimits = GetArrayLimitIncludeTopBottomPlateB(currentArray);
                            }
                            double spac = currentArray.Spacing;
                            currentArray.Number = ContainerOfNoggings.CalculateNumberOfElements(
                                currentArray,
                                arrayLimits,
                                ref spac,
                                _minSpacing
                                );
                            currentArray.Spacing = spac;
                            horFrSegs = AddSequentaly(currentArray, arrayLimits, useZeroSpacing);

                        }

                    }
                    else
                    {

                        horFrSegs = AddSequentaly(currentArray, arrayLimits, useZeroSpacing);
                    }
                    //back to origin
                    if (isSiding)
                    {
                        currentArray.Spacing = spacing;
                        currentArray.Offset = off;
                        _currentArrayOffset = off2;
                    }
                }
                else
                {
                    // On the container path, Min Spacing is forwarded so that each container gets
                    // its own count and spacing.
                    horFrSegs = AddByContainers(currentArray, arrayLimits, _minSpacing);
                }
            }
            catch
            {
            }
            return horFrSegs;
        }
        /// <summary>
        /// A from-bottom array passes only if the left wall end's join type equals the filter, and
        /// a from-top array only if the right end's does. A direction for which neither check holds
        /// passes.
        /// </summary>
        private bool IsArrayPassingWallEndsConnectionFilter(ArrayNoggings currentArray)
        {
            bool isArrayPassingWallEndsConnectionFilter = true;
            if (currentArray.ArrayDirection.IsFromBottom())
            {
                if (_frameManager.Frame.GetLeftEndFrameSegment().JoinType != _noggingInfo.FrameHostJoinTypeFilter)
                {
                    isArrayPassingWallEndsConnectionFilter = false;
                }
            }

            if (currentArray.ArrayDirection.IsFromTop())
            {
                if (_frameManager.Frame.GetRightEndFrameSegment().JoinType != _noggingInfo.FrameHostJoinTypeFilter)
                {
                    isArrayPassingWallEndsConnectionFilter = false;
                }
            }

            return isArrayPassingWallEndsConnectionFilter;
        }

        /// <summary>
        /// Lays noggings container by container. Each container gets its own limits, an offset
        /// shifted to nogging centers, and a refit count and spacing. addLast is passed as false
        /// for every container, and Offset, Spacing and _currentArrayOffset are restored after the
        /// loop.
        /// </summary>
        private List<HorizontalFrameSegment> AddByContainers(ArrayNoggings currentArray, ArrayNoggingsLimits arrayLimits, double minSpacing)
        {
            List<HorizontalFrameSegment> horFrSegs = new List<HorizontalFrameSegment>();
            try
            {
              
                ContainerOfNoggingsCalculator cnof = new ContainerOfNoggingsCalculator(_frameManager, _frameHost.Document, _frameHostProfile);
                List<ContainerOfNoggings> containers = cnof.CalculateVerticalContainers();
                bool firstLayer = false;
                double _currentArrayOffset_ORIGINAL = _currentArrayOffset;
                double offset_ORIGINAL = currentArray.Offset;
                double spacing_ORIGINAL = currentArray.Spacing;
                // Numbers continue across containers. If the first container yields 3 segments,
                // lastNumber becomes 3 and the next container's segments are renumbered 4, 5 and
                // so on.
                int lastNumber = 1;
                foreach (ContainerOfNoggings container in containers)
                {
                    //centers needs so as nogging corner point and the others form array lines intersect themselves 
                    currentArray.Offset = offset_ORIGINAL + _noggingHeight / 2d;
                    _currentArrayOffset = currentArray.Offset;
                    ArrayNoggingsLimits conLim = GetContainerArrayLimits(container, arrayLimits);
                    double spac = currentArray.Spacing;
                    currentArray.Number = ContainerOfNoggings.CalculateNumberOfElements(
                                            currentArray, conLim, ref spac, minSpacing
                                             );
                    currentArray.Spacing = spac;
                    var addResult = AddSequentaly(currentArray, conLim, firstLayer);
                    if (lastNumber != 1)
                    {
                        addResult.ForEach(z => z.Number =  ++lastNumber);
                    }
                    else
                    {
                        lastNumber = addResult.Count;
                    }
                    horFrSegs.AddRange(addResult);
                }
                
                //back to origin
                currentArray.Spacing = spacing_ORIGINAL;
                currentArray.Offset = offset_ORIGINAL;
                _currentArrayOffset = _currentArrayOffset_ORIGINAL;
            }
            catch
            {

            }
            return horFrSegs;
        }

        /// <summary>
        /// Narrows the given limits to one container. The start and max points become the
        /// container's extremes along the array direction, measured with the two reference planes,
        /// while the direction fields and LimitIsFromStartToEnd are kept.
        /// </summary>
        private ArrayNoggingsLimits GetContainerArrayLimits(ContainerOfNoggings container, ArrayNoggingsLimits arrayLimits)
        {
            XYZ maintainedContainerSideMin;
            XYZ maintainedContainerSideMax;
            container.GetMinMaxOfContainer(arrayLimits.ArrayDirection, _tspPlane, _tspPlane2, out maintainedContainerSideMin, out maintainedContainerSideMax);
            ArrayNoggingsLimits conLim = new ArrayNoggingsLimits(maintainedContainerSideMin, maintainedContainerSideMax,
                        arrayLimits.ArrayDirection, arrayLimits.NoggingLeftToRightDirection, arrayLimits.LimitIsFromStartToEnd);
            return conLim;
        }

        /// <summary>
        /// Core placement loop. Starting at the limit start plus the possibly realigned offset, it
        /// calls TryAddNogging at each start point and steps by the spacing until the count is
        /// reached or the start point passes MaxPoint. addLast asks for a final row at the limit,
        /// governed by CutLastRow and the siding rules. Exceptions are caught, and the segments
        /// found so far are returned.
        /// </summary>
        private List<HorizontalFrameSegment> AddSequentaly(ArrayNoggings currentArray, ArrayNoggingsLimits arrayLimits, bool addLast)
        {
            List<HorizontalFrameSegment> horFrSegs = new List<HorizontalFrameSegment>();
            try
            {
                // Horizontal siding, or siding noggings for this stud type, without CutLastRow
                // forces addLast off and later enables the early stop near MaxPoint.
                bool isSidingConfiguration = (ConfigurationTypeUtils.IsHorizontalSidingConfiguration(_ct) || ConfigurationTypeUtils.IsSidingNoggings(_ct, _noggingInfo.StudsType)) && !_noggingInfo.CutLastRow;
                if(isSidingConfiguration)
                {
                    addLast = false;
                }
                // spacingOriginal is the configured spacing before slope adjustment. TryAddNogging
                // and the extra last nogging receive it, while spacing is the actual step along
                // the layer.
                var spacingOriginal = currentArray.Spacing;
                var spacing = currentArray.Spacing;
                var offset = _currentArrayOffset;

                FirstNoggingSpacingAsStud firstNoggingSpacingAsStud = new FirstNoggingSpacingAsStud(_nm, _frameManager.Frame, _frameManager.FrameHost.Document, currentArray, spacing);

                // With project base point alignment, AllignNoggingsByBasePoint recomputes the
                // offset from the start point, direction and spacing. Otherwise
                // FirstNoggingSpacingAsStud may rewrite it from _currentArrayOffset.
                if (_noggingInfo.AlignWithProjectBasePoint)
                {
                    offset = new AllignNoggingsByBasePoint(_frameHost).RecalculateOffset(offset, arrayLimits.StartPoint, arrayLimits.ArrayDirection, spacing);
                }
                else
                {
                    offset = firstNoggingSpacingAsStud.RecalculateOffset(_currentArrayOffset);
                }

                XYZ startPoint = arrayLimits.StartPoint + arrayLimits.ArrayDirection * offset;
                // Unrotated noggings need the step measured along the sloped layer. Vertical
                // offset calculation converts it through RecalculateOffsetByCalculationType;
                // otherwise it is divided by the slope's cosine, so 600 at a 60 degree slope
                // becomes 1200. Rotated noggings take their first step from
                // FirstNoggingSpacingAsStud.
                if (!_noggingInfo.RotateBySlope)
                {
                    if (currentArray.OffsetCalculationType.IsVertical())
                    {
                        spacing = currentArray.RecalculateOffsetByCalculationType(spacing, _frameHostSlope);
                    }
                    else
                    {
                        spacing /= _frameHostSlope.SafeCos();
                    }
                    firstNoggingSpacingAsStud.SetStandardSpacing(spacing);
                }
                else
                {
                    spacing = firstNoggingSpacingAsStud.GetFirstSpacing(currentArray.Offset);
                }

                int noggingNumber = 0;
                // True for wood log or siding configurations when placement limits are All. It is
                // forwarded to TryAddNogging.
                var cjdaOnlyForJoin = _ct == ConfigurationType.WoodLog || ConfigurationTypeUtils.IsSidingConfiguration(_ct);
                cjdaOnlyForJoin = cjdaOnlyForJoin && _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.All;
                if (currentArray.Number > 0)
                {
                    int aditionalBlockingNumber = 0;
                    int rowNumber = 0;
                    // A start point is in limits when its vector to MaxPoint, projected onto
                    // _tspPlane, equals the array direction. On an arc datum, the looser
                    // pointing-to-side test is used instead. The loop also runs when the start
                    // sits exactly on MaxPoint and addLast is false.
                    var isInLimits = VectorUtils.GetVectorOnPlane(startPoint, arrayLimits.MaxPoint, _tspPlane).IsAlmostEqualTo(arrayLimits.ArrayDirection);
                    if (_frameManager.DatumPlane.CurrentArc != null)
                    {
                        isInLimits = VectorUtils.GetVectorOnPlane(startPoint, arrayLimits.MaxPoint, _tspPlane).IsVectorPointingToSide(arrayLimits.ArrayDirection);
                    }                    
                    // State for the last-row logic. forcePointLastNogging makes TryAddNogging
                    // place at the forced point, lastForSiding marks a siding pair's final row,
                    // lastSpacing holds the remaining distance, and the two addLast flags track
                    // whether the jump to MaxPoint produced a new row.
                    bool forcePointLastNogging = false;
                    bool lastForSiding = false;
                    double lastSpacing = 0d;
                    bool addLast_BUT_BACK = false;
                    bool addLastWasCutted_SKIPP = false;
                    while ((isInLimits) || (VectorUtils.GetVectorOnPlane(startPoint, arrayLimits.MaxPoint, _tspPlane).IsAlmostEqualTo(XYZ.Zero) && !addLast))
                    {
                        int r = rowNumber;
                        noggingNumber = BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, spacingOriginal, _frameHost.Document, _noggingInfo,
                            _neededCurveDirection, _openingBoxes, _openingBoxesRealHeight, _calculated, horFrSegs,
                            _noggingHeight, arrayLimits, _tspPlane, startPoint, noggingNumber, Frame, _minLengthOfNogging,
                            _blockingProffile, _calculatedForCrossTopBottomToStudCheck, true, cjdaOnlyForJoin, _frameBottomToTopDirection, ref rowNumber, forcePointLastNogging, GetBoundingPlanesOfPlateIfDiagonal());
                        
                        // After the jump to MaxPoint, an unchanged row number means nothing was
                        // added there, and the later marking of the last row is skipped.
                        if(addLast_BUT_BACK)
                        {
                            addLastWasCutted_SKIPP = r == rowNumber;
                        }
                        aditionalBlockingNumber++;
                        // The first added row is reported so that FirstNoggingSpacingAsStud can
                        // base later spacing on it. GetStandardSpacing then supplies the step
                        // after each advance.
                        if (rowNumber == 1 && firstNoggingSpacingAsStud.IsActive())
                        {
                            firstNoggingSpacingAsStud.FirstRowAdded(horFrSegs.FindAll(z=>z.RowNumber == rowNumber));                            
                        }

                        // Stops as soon as the configured count is reached, before any last-row
                        // handling.
                        if (aditionalBlockingNumber == currentArray.Number)
                        {
                            break;
                        }
                                              
                        // True when the remaining distance to MaxPoint is at most one step; for
                        // example, 600 remaining with a spacing of 600 counts as last.
                        bool isLast = IsLast(startPoint, arrayLimits.MaxPoint, arrayLimits.ArrayDirection, 1d * spacing, true);
                        if(addLast && isLast)
                        {
                            
                            bool lastForSlidingPair = ConfigurationTypeUtils.IsSidingNoggings(_ct, _noggingInfo.StudsType);
                            if (_noggingInfo.CutLastRow || lastForSlidingPair)
                            {
                                
                                lastForSiding = lastForSlidingPair;
                                lastSpacing = PointUtils.GetDistance(startPoint, arrayLimits.MaxPoint, arrayLimits.ArrayDirection, spacing);
                                bool lastFieldValue = true;
                                // For a siding pair's last row, x is the remaining distance minus
                                // half the height. With height 50 and a minimum of 100, a
                                // remaining 400 gives x of 375, so with CutLastRow the start jumps
                                // to MaxPoint and the loop repeats to place a forced last row. A
                                // remaining 110 gives x of 85, which turns addLast off. Without
                                // CutLastRow, a large enough gap marks the row as not last.
                                if (lastForSiding)
                                {
                                    double x = lastSpacing - (_noggingHeight / 2d);
                                    bool isBiggerThanMinimalDistance = x.IsMoreOrEqual(Frame.CommonWallFrameInfo.ToolsSettings.MinimalSidingWithLastRow);
                                    
                                    if(isBiggerThanMinimalDistance && _noggingInfo.CutLastRow)
                                    {
                                        addLast = false;
                                        forcePointLastNogging = true;

                                        // When the remaining gap equals a full step, lastSpacing
                                        // is stored as 0.
                                        if(lastSpacing.IsDoublesEqual(spacing))
                                        {
                                            lastSpacing = 0;
                                        }
                                        startPoint = arrayLimits.MaxPoint;
                                        addLast_BUT_BACK = true;
                                        continue;
                                    }
                                    if (x > 0 && x < Frame.CommonWallFrameInfo.ToolsSettings.MinimalSidingWithLastRow && _noggingInfo.CutLastRow)
                                    {
                                        addLast = false;
                                    }
                                    lastForSiding = false;
                                    if(isBiggerThanMinimalDistance && !_noggingInfo.CutLastRow)
                                    {
                                        lastFieldValue = false;
                                    }
                                }
                                // Outside the siding jump, the current row's segments and the last
                                // segment are marked with the last flag and given the remaining
                                // distance as spacing. The loop ends here whether or not marking
                                // happened.
                                if (!lastForSiding && addLast)
                                {
                                    addLast = false;
                                    List<HorizontalFrameSegment> byRowAdded = horFrSegs.FindAll(z => z.RowNumber == rowNumber);
                                    byRowAdded.Add(horFrSegs.Last());
                                    byRowAdded.ForEach(x =>
                                    {
                                        x.last = lastFieldValue;
                                        x.spacing = lastSpacing;
                                    });
                                    break;
                                }
                                break;
                            }
                        }
                        // After a forced last row that did add segments, that row is marked as
                        // last with the stored remaining distance.
                        if (lastForSiding && !addLastWasCutted_SKIPP)
                        {
                            List<HorizontalFrameSegment> byRowAdded = horFrSegs.FindAll(z => z.RowNumber == rowNumber);
                            byRowAdded.Add(horFrSegs.Last());
                            byRowAdded.ForEach(x =>
                            {
                                x.last = true;
                                x.spacing = lastSpacing;
                            });
                        }
                        // In horizontal siding without CutLastRow, no further rows are placed once
                        // less than a step plus half a height remains. isInLimits is cleared and
                        // the loop condition is re-evaluated, which ends the loop unless the start
                        // already sits on MaxPoint.
                        if (isSidingConfiguration && isInLimits && IsLast(startPoint, arrayLimits.MaxPoint, arrayLimits.ArrayDirection, 1d * (spacing + _noggingHeight / 2d), false))
                        {
                           
                            isInLimits = false;                            
                            continue;
                        }

                        // The start point moves by the spacing along the layer surface; the
                        // changePointBase flag is set only for horizontal noggings. After the
                        // first step, spacing returns to the standard spacing.
                        var changePointBase = !StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType);
                        startPoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(startPoint, arrayLimits.ArrayDirection, spacing, changePointBase);
                        spacing = firstNoggingSpacingAsStud.GetStandardSpacing();
                        if (aditionalBlockingNumber == currentArray.Number)
                        {
                            break;
                        }
                        isInLimits = VectorUtils.GetVectorOnPlane(startPoint, arrayLimits.MaxPoint, _tspPlane).IsAlmostEqualTo(arrayLimits.ArrayDirection);
                        if (_frameManager.DatumPlane.CurrentArc != null)
                        {
                            isInLimits = VectorUtils.GetVectorOnPlane(startPoint, arrayLimits.MaxPoint, _tspPlane).IsVectorPointingToSide(arrayLimits.ArrayDirection);
                        }
                    }

                    try
                    {
                        // Extra last nogging, added when a last row is still wanted or the global
                        // zero-length siding flag is set, the count was not reached, and
                        // CutLastRow is on. A clone of the last segment is placed at the final
                        // start point, but only if an unbounded line half a height back from that
                        // point meets the profile.
                        if (addLast || GLOBAL_SETTINGS.USE_ZERO_LENGTH_SIDING_FOR_ALL)
                        {
                            if (aditionalBlockingNumber != currentArray.Number && _noggingInfo.CutLastRow)
                            {
                                //do small higher nogging
                                XYZ higherNogCenter = startPoint + arrayLimits.ArrayDirection.Negate() * _noggingHeight / 2d;
                                Line horizontalNoggingLine =
                                    LineUtils.NewLineUnbound(higherNogCenter, _neededCurveDirection);
                                var inter = _calculated.GetIntersections(horizontalNoggingLine, true, _neededCurveDirection, null);

                                if (inter.Count > 0)
                                {
                                    var lastHNoggingSeg = horFrSegs.Last();
                                    // The clone gets a new number, a new UID and a row number one
                                    // higher. Both curve ends become the final start point, each
                                    // keeping its original Z, and spacing is set to the unadjusted
                                    // spacing. The listed angle, cut, flange, offset, extension
                                    // and join fields are then copied from the last segment.
                                    HorizontalFrameSegment usedForBigSegment = ObjectCopier.CloneXML(lastHNoggingSeg);
                                    usedForBigSegment.Number = ++noggingNumber;
                                    usedForBigSegment.UID = Guid.NewGuid().ToString();
                                    usedForBigSegment.ProfileCurve.Curve.StartPoint =
                                   new ZenveFen.Revit.Extentions.Serialization.XYZ(startPoint.GetXYZWithZ(usedForBigSegment.ProfileCurve.GetStartPoint().Z));
                                    usedForBigSegment.ProfileCurve.Curve.EndPoint =
                                       new ZenveFen.Revit.Extentions.Serialization.XYZ(startPoint.GetXYZWithZ(usedForBigSegment.ProfileCurve.GetEndPoint().Z));
                                    usedForBigSegment.last = true;
                                    usedForBigSegment.spacing = spacingOriginal;
                                    usedForBigSegment.StartAngleTop = lastHNoggingSeg.StartAngleTop;
                                    usedForBigSegment.Angles = lastHNoggingSeg.Angles;
                                    usedForBigSegment.StartRimAngleWithGround = lastHNoggingSeg.StartRimAngleWithGround;
                                    usedForBigSegment.EndRimAngleWithGround = lastHNoggingSeg.EndRimAngleWithGround;
                                    usedForBigSegment.StartTAngle = lastHNoggingSeg.StartTAngle;
                                    usedForBigSegment.EndTAngle = lastHNoggingSeg.EndTAngle;
                                    usedForBigSegment.EndAngleTop = lastHNoggingSeg.EndAngleTop;
                                    usedForBigSegment.StartAngleBottom = lastHNoggingSeg.StartAngleBottom;
                                    usedForBigSegment.EndAngleBottom = lastHNoggingSeg.EndAngleBottom;
                                    usedForBigSegment.CutStartHeight = lastHNoggingSeg.CutStartHeight;
                                    usedForBigSegment.cutEndHeight = lastHNoggingSeg.cutEndHeight;
                                    usedForBigSegment.StartFlange = lastHNoggingSeg.StartFlange;
                                    usedForBigSegment.LeftLengthen = lastHNoggingSeg.LeftLengthen;
                                    usedForBigSegment.RightLengthen = lastHNoggingSeg.RightLengthen;
                                    usedForBigSegment.StartOffset = lastHNoggingSeg.StartOffset;
                                    usedForBigSegment.EndOffset = lastHNoggingSeg.EndOffset;
                                    usedForBigSegment.StartExtension = lastHNoggingSeg.StartExtension;
                                    usedForBigSegment.EndExtension = lastHNoggingSeg.EndExtension;
                                    usedForBigSegment.RowNumber = lastHNoggingSeg.RowNumber + 1;
                                    usedForBigSegment.endFlange = lastHNoggingSeg.endFlange;
                                    usedForBigSegment.JoinsToOnStart = lastHNoggingSeg.JoinsToOnStart;
                                    usedForBigSegment.JoinsToOnEnd = lastHNoggingSeg.JoinsToOnEnd;
                                    horFrSegs.Add(usedForBigSegment);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }


                }
            }
            catch
            {
            }
            return horFrSegs;
        }

        /// <summary>
        /// Bounding planes passed to TryAddNogging on each call in AddSequentaly. This
        /// implementation supplies none.
        /// </summary>
        protected virtual WorkshopDrawings.Model.TwoBoundingPlanes GetBoundingPlanesOfPlateIfDiagonal()
        {
            return null;
        }

        /// <summary>
        /// Compares the distance from point to maxPoint along the direction with allowedLastLegth.
        /// Strictly less counts as last, and equal also counts when allowEqual is set; for example,
        /// a distance of 600 against 600 is last only when allowEqual is true.
        /// </summary>
        public static bool IsLast(XYZ point, XYZ maxPoint, XYZ arrayDirection, double allowedLastLegth, bool allowEqual = true)
        {
            double num = PointUtils.GetDistance(point, maxPoint, arrayDirection, -99d);
            if (!allowEqual)
            {
                return num < allowedLastLegth;
            }
            return num < allowedLastLegth || num.IsDoublesEqual(allowedLastLegth);
        }

        /// <summary>
        /// Places noggings across each main-frame line from the vertical-free calculator. It sets
        /// CrossTopBottomToStud to true on the shared settings, and that value stays for later
        /// calls. Unless sill and header splits are on, opening curves in _calculated are shortened
        /// by 0.05 at both ends. Opening boxes are not used here; empty lists are passed instead.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(VerticalFreeNoggingCalculator verticalFreeMoggingsCalculator)
        {
            List<HorizontalFrameSegment> horFrSegsVert = new List<HorizontalFrameSegment>();
            if (verticalFreeMoggingsCalculator != null && !_skipAllNoggings)
            {
                bool addLines = _noggingInfo is VerticalFreeNogingInfo && ((_noggingInfo as VerticalFreeNogingInfo).AddByFrame == FrameSource.CurrentFrame);
                //check sill and header splits, horizontal offset is limit but not step
                bool splitToJumpers = _noggingInfo is VerticalFreeNogingInfo && (_noggingInfo as VerticalFreeNogingInfo).SillHeaderSplitsNoggingsOnEndPoints.Value;
                List<LineBeamAndSegmentUID> lines = verticalFreeMoggingsCalculator.GetMainFrameLines(addLines);
                if (lines.Any())
                {
                    _noggingInfo.CrossTopBottomToStud = true;
                    double whichLayer = 1d;
                    XYZ frameDirection = this.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    int noggingNumber = 0;
                    int rowNumber = 0;
                    bool ALWAYBLOCKIGN = !StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType);
                    bool ALWAYSFIRSTROW = false;
                    if(!splitToJumpers)
                    {
                        _calculated.VerticalAndOpenings.Where(z => !string.IsNullOrWhiteSpace(z.OpeningUid) && z.C is Line)
                                                  .ForEachExt(z => z.C = (z.C as Line).LengthenLine(-0.05, -0.05));
                    }
                    foreach (var lineInfo in lines)
                    {
                        var lineInfoLine = lineInfo.SegmentLine;
                        // Each line is extended by 0.05 at both ends, or by 1 for top/bottom
                        // cripples and trimmers, then pushed onto the datum plane. The start point
                        // is one unit along the wall from the line's middle.
                        double hh = 0.05;
                        if(StudTypeUtilities.IsTopBottomCripplesAntTrimmers(lineInfo.TypeOfStud))
                        {
                            hh = 1d;
                        }
                        var sideLength = hh;
                        lineInfoLine = lineInfoLine.LengthenLine(sideLength, sideLength);
                        lineInfoLine = _frameManager.DatumPlane.PushCurveOnPlane(lineInfoLine, false) as Line;
                        XYZ middlePointOfV1Seg = lineInfoLine.GetMiddlePointOfCurve();
                        XYZ startPointV1Seg = middlePointOfV1Seg + frameDirection * (1d);
                        var segmentCountBefore = horFrSegsVert.Count;
                        List<OrientedXYZBox> noOpeningBoxes = new List<OrientedXYZBox>();
                        List<OrientedXYZBox> noOpeningBoxesRealHeight = new List<OrientedXYZBox>();
                        BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, whichLayer, _frameHost.Document, _noggingInfo,
                          _neededCurveDirection, noOpeningBoxes, noOpeningBoxesRealHeight, _calculated, horFrSegsVert, _noggingHeight, frameDirection,
                            _tspPlane, startPointV1Seg, ref noggingNumber, Frame, _minLengthOfNogging, _blockingProffile,
                            _calculatedForCrossTopBottomToStudCheck, lineInfoLine, middlePointOfV1Seg,
                            ALWAYBLOCKIGN, ALWAYSFIRSTROW, _frameBottomToTopDirection, ref rowNumber);
                        // Only the segments added for this line are touched. For wall end studs,
                        // they get the right-side rotate flag and the stud's left and right side
                        // parameters, and failures there are ignored.
                        if(horFrSegsVert.Count > segmentCountBefore)
                        {
                            if(lineInfo.TypeOfStud == StudType.WallEndStud)
                            {
                                try
                                {
                                    for(int segmentIndex = segmentCountBefore; segmentIndex < horFrSegsVert.Count; segmentIndex++)
                                    {
                                        var nogging = horFrSegsVert[segmentIndex];
                                        nogging.SetSetting<bool>("RIGHT_SIDE_ROTATE_TYPE", true);
                                        nogging.SetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.LEFT_SIDE));
                                        nogging.SetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.RIGHT_SIDE));
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            return horFrSegsVert;
        }

        /// <summary>
        /// Places noggings across split stud lines. GetSplitedStudsLines receives _calculated by
        /// ref and may replace it. The first/last filters are turned off on the shared settings,
        /// and opening curves are shortened by 0.05 at both ends.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(VerticalFreeNoggingsFromHorSplitter verticalFreeMoggingsCalculator)
        {
            List<HorizontalFrameSegment> horFrSegsVert = new List<HorizontalFrameSegment>();
            if (verticalFreeMoggingsCalculator != null && !_skipAllNoggings)
            {
                List<ElementToSplitInfo> lines = verticalFreeMoggingsCalculator.GetSplitedStudsLines(ref _calculated);
                if (lines.Any())
                {
                    double whichLayer = 1d;
                    XYZ frameDirection = this.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    int noggingNumber = 0;
                    int rowNumber = 0;
                    bool ALWAYBLOCKIGN = !StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType);
                    bool ALWAYSFIRSTROW = false;
                    _noggingInfo.ForFirstAndLast = false;
                    _noggingInfo.ExceptFirstAndLast = false;
                    _calculated.VerticalAndOpenings.Where(z => !string.IsNullOrWhiteSpace(z.OpeningUid) && z.C is Line)
                                                      .ForEachExt(z => z.C = (z.C as Line).LengthenLine(-0.05, -0.05));
                    // With ridges, this looks at interior top and bottom curves parallel to
                    // bottom-to-top. One neighbour of each such curve is shortened by 0.05 at the
                    // end touching it, chosen by whether the neighbours' endpoints rise or fall
                    // along bottom-to-top. The choice for bottom curves mirrors the choice for top
                    // curves.
                    if (this.Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                    {
                        for (int i = 0; i < _calculated.Top.Count; i++)
                        {
                            if (i != 0 && i != _calculated.Top.Count - 1)
                            {
                                var cms = _calculated.Top[i];
                                if (cms.C.GetVectorOfCurve().IsVectorsEqualAnySide(Frame.CommonWallFrameInfo.FrameV.BottomToTop))
                                {
                                    XYZ neighboursVector = _calculated.Top[i - 1].C.GetEndPoint(1).GetVector(_calculated.Top[i + 1].C.GetEndPoint(0));
                                    if (neighboursVector.IsVectorPointingToSide(Frame.CommonWallFrameInfo.FrameV.BottomToTop))
                                    {
                                        _calculated.Top[i - 1].C = _calculated.Top[i - 1].C.LenthenCurve(0d, -0.05);
                                    }
                                    else
                                    {
                                        _calculated.Top[i + 1].C = _calculated.Top[i + 1].C.LenthenCurve(-0.05, 0d);
                                    }
                                }
                            }
                        }
                        for (int i = 0; i < _calculated.Bottom.Count; i++)
                        {
                            if (i != 0 && i != _calculated.Bottom.Count - 1)
                            {
                                var cms = _calculated.Bottom[i];
                                if (cms.C.GetVectorOfCurve().IsVectorsEqualAnySide(Frame.CommonWallFrameInfo.FrameV.BottomToTop))
                                {
                                    XYZ neighboursVector = _calculated.Bottom[i - 1].C.GetEndPoint(1).GetVector(_calculated.Bottom[i + 1].C.GetEndPoint(0));
                                    if (neighboursVector.IsVectorPointingToSide(Frame.CommonWallFrameInfo.FrameV.BottomToTop))
                                    {
                                        _calculated.Bottom[i + 1].C = _calculated.Bottom[i + 1].C.LenthenCurve(-0.05,0d);
                                    }
                                    else
                                    {
                                        _calculated.Bottom[i - 1].C = _calculated.Bottom[i - 1].C.LenthenCurve(0d, -0.05);
                                    }
                                }
                            }
                        }
                    }
                    // Each line is lengthened by 1 at both ends before projection. Nogging numbers
                    // and the row count run on across all lines.
                    foreach (var lineInfo in lines)
                    {
                        var lineInfoLine = lineInfo.SegmentLine;
                        var sideLength = 1d;
                        lineInfoLine = lineInfoLine.LengthenLine(sideLength, sideLength);
                        lineInfoLine = _frameManager.DatumPlane.PushCurveOnPlane(lineInfoLine, false) as Line;
                        XYZ middlePointOfV1Seg = lineInfoLine.GetMiddlePointOfCurve();
                        XYZ startPointV1Seg = middlePointOfV1Seg + frameDirection * (1d);
                        var segmentCountBefore = horFrSegsVert.Count;
                        BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, whichLayer, _frameHost.Document, _noggingInfo,
                          _neededCurveDirection, _openingBoxes, _openingBoxesRealHeight, _calculated, horFrSegsVert, _noggingHeight, frameDirection,
                            _tspPlane, startPointV1Seg, ref noggingNumber, Frame, _minLengthOfNogging, _blockingProffile,
                            _calculatedForCrossTopBottomToStudCheck, lineInfoLine, middlePointOfV1Seg,
                            ALWAYBLOCKIGN, ALWAYSFIRSTROW, _frameBottomToTopDirection, ref rowNumber);
                        if(horFrSegsVert.Count > segmentCountBefore)
                        {
                            if (lineInfo.TypeOfStud == StudType.WallEndStud)
                            {
                                try
                                {
                                    for (int segmentIndex = segmentCountBefore; segmentIndex < horFrSegsVert.Count; segmentIndex++)
                                    {
                                        var nogging = horFrSegsVert[segmentIndex];
                                        nogging.SetSetting<bool>("RIGHT_SIDE_ROTATE_TYPE", true);
                                        nogging.SetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.LEFT_SIDE));
                                        nogging.SetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.RIGHT_SIDE));
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Records on each segment, as settings, which unsplit stud segment,
                            // beam position, stud type and custom item it came from.
                            try
                            {
                                for (int segmentIndex = segmentCountBefore; segmentIndex < horFrSegsVert.Count; segmentIndex++)
                                {
                                    var nogging = horFrSegsVert[segmentIndex];
                                    nogging.SetSerializedSetting<string>(
                                    "SplitedStudOriginalUnsplitedSegmentUID"
                                    , lineInfo.SegmentUID);
                                    nogging.SetSerializedSetting<string>(
                                    "SplitedStudOriginalUnsplitedSegmentBeamNumberInSegment"
                                    , SearchInFrameUtils.GetBeamNumberInSegment(
                                        Frame,lineInfo.SegmentBeamUID, _frameHost.Document));
                                    if (lineInfo.SegmentBeam != null)
                                    {
                                        nogging.SetSerializedSetting<string>(
                                        "SplitedStudOriginalUnsplitedStudTypeUID"
                                        , lineInfo.SegmentBeam.Symbol.UniqueId);
                                    }
                                    if (lineInfo.CustomItemRepresentingBeam != null)
                                    {
                                        nogging.SetSetting<ItemInJoinVm>(
                                        "SplitedStudOriginalCustomItemRepresentingBeam"
                                        , lineInfo.CustomItemRepresentingBeam);
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // End flags: the first nogging of a line gets FM_START and the last
                            // gets FM_END, both from the beam's top/bottom plate parameter, and
                            // inner ends get Split Start/End. With three noggings, the first gets
                            // FM_START and Split End, the middle gets both splits, and the last
                            // gets Split Start and FM_END. A single nogging gets both FM flags and
                            // no splits.
                            try
                            {
                                for (int segmentIndex = segmentCountBefore; segmentIndex < horFrSegsVert.Count; segmentIndex++)
                                {
                                    var nogging = horFrSegsVert[segmentIndex];
                                    if (segmentIndex == segmentCountBefore)
                                    {
                                        nogging.SetSetting<bool>(GLOBAL_PARAMETERS.FM_START, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE));
                                    }
                                    if (segmentIndex == horFrSegsVert.Count - 1)
                                    {
                                        nogging.SetSetting<bool>(GLOBAL_PARAMETERS.FM_END, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE));
                                    }
                                    if (segmentIndex != segmentCountBefore && horFrSegsVert.Count - segmentCountBefore >1 )
                                    {
                                        nogging.SetSetting<bool>("Split Start", true);
                                    }
                                    if (segmentIndex != horFrSegsVert.Count - 1 && horFrSegsVert.Count - segmentCountBefore > 1)
                                    {
                                        nogging.SetSetting<bool>("Split End", true);
                                    }
                                    nogging.SetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.LEFT_SIDE));
                                    nogging.SetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE, lineInfo.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.RIGHT_SIDE));
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            return horFrSegsVert;
        }

        /// <summary>
        /// Places noggings for one given curve after projecting it onto the datum plane. A null
        /// curve gives an empty list, and exceptions are caught.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(Curve curve)
        {
            List<HorizontalFrameSegment> segs = new List<HorizontalFrameSegment>();
            try
            {
                if (curve != null)
                {
                    double whichLayer = 1d;
                    XYZ frameDirection = this.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    int noggingNumber = 0;
                    int row = 0;
                    bool ALWAYBLOCKIGN = !StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType);
                    bool ALWAYSFIRSTROW = false;
                    curve = _frameManager.DatumPlane.PushCurveOnPlane(curve, false);
                    XYZ middlePointOfV1Seg = curve.GetMiddlePointOfCurve();
                    XYZ startPointV1Seg = middlePointOfV1Seg + frameDirection * (1d);
                    BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, whichLayer, _frameHost.Document, _noggingInfo,
                      _neededCurveDirection, _openingBoxes, _openingBoxesRealHeight, _calculated, segs, _noggingHeight, frameDirection,
                        _tspPlane, startPointV1Seg, ref noggingNumber, Frame, _minLengthOfNogging, _blockingProffile,
                        _calculatedForCrossTopBottomToStudCheck, curve, middlePointOfV1Seg,
                        ALWAYBLOCKIGN, ALWAYSFIRSTROW, _frameBottomToTopDirection, ref row, null, true);
                }

            }
            catch
            {

            }
            return segs;
        }

        #endregion



        /// <summary>
        /// Resolves an array's configured offset into a distance along the array direction from its
        /// start point. It recalculates the offset by calculation type and slope and adds the
        /// block's slope offset. A plate-attached from-bottom or from-top array instead takes the
        /// plate height. It then adds the measure-to delta, applies the offset level delta when
        /// needed, and fixes single vertical stud offsets. An externalSlope of 0 means the frame
        /// slope is used.
        /// </summary>
        public double GetOffset(ArrayNoggings arrayNoggings, double externalSlope = 0)
        {
            double currentLayerWidth = Frame.GetCurrentLayerWidth();
            double rez = arrayNoggings.Offset;
            rez = arrayNoggings.RecalculateOffsetByCalculationType(rez, Frame.CommonWallFrameInfo.FrameHostSlope);
            CustomJoinItemWithType cjdwt = _nm?.Settings?.Block?.Block?.Definition?.Items?.FirstOrDefault();
            if (cjdwt != null)
            {
                rez += arrayNoggings.GetAdditionalOffsetBySlope(Frame.CommonWallFrameInfo.FrameHostSlope, _nm.Settings.Block.Block.Definition.GetFirstSymbol(_frameHost.Document, currentLayerWidth), cjdwt.JoinItemDefinition.Rotate90);
            }
            double slope = Frame.CommonWallFrameInfo.FrameHostSlope;
            if (!externalSlope.IsDoublesEqual(0))
            {
                slope = externalSlope;
            }
            // Attaching to a plate overwrites MeasureOffsetsTo on the passed array and bases the
            // offset on the plate height. The height is divided by the slope's cosine when that
            // plate is not rotated by slope; for example, a 90 bottom plate at 60 degrees gives
            // 180.
            if (arrayNoggings.AttachToTopBottomPlateSide)
            {
                if (arrayNoggings.ArrayDirection.IsFromBottom())
                {
                    arrayNoggings.MeasureOffsetsTo = MeasureTo.Bottom;
                    rez = PlateFrameExtensionUtils.GetBottomPlateTotalHeight(Frame, _frameHost.Document);
                    if (!Frame.IsBottomRotateBySlope())
                    {
                        rez /= Frame.CommonWallFrameInfo.FrameHostSlope.SafeCos();
                    }
                }
                else if (arrayNoggings.ArrayDirection.IsFromTop())
                {
                    arrayNoggings.MeasureOffsetsTo = MeasureTo.Top;
                    rez = PlateFrameExtensionUtils.GetTopPlateTotalHeight(Frame, _frameHost.Document);
                    if (!Frame.IsTopRotateBySlope())
                    {
                        rez /= Frame.CommonWallFrameInfo.FrameHostSlope.SafeCos();
                    }
                }
                else
                {
                    arrayNoggings.MeasureOffsetsTo = MeasureTo.Center;
                }
                rez += GetMeasureToDeltaInVector(arrayNoggings, slope);
            }
            else
            {
                rez += GetMeasureToDeltaInVector(arrayNoggings, slope);
            }
            if (arrayNoggings.IsOffsetTypeRecalculationNeeded(Frame, Frame.GetCurrentLayerWidth()) && _nm != null)
            {
                rez = arrayNoggings.ApplyOffsetLevelDelta(currentLayerWidth, slope, arrayNoggings, _nm.Settings.Settings.ExternalInternalType, rez);
            }
            if(StudTypeUtilities.IsVerticalNoggingSingle(_noggingInfo.StudsType) && arrayNoggings.AsStudSpacingAndOffset) 
            {
                
                rez = FirstNoggingSpacingAsStud.FixOffset(_nm, arrayNoggings, rez);
            }
            return rez;
        }

        /// <summary>
        /// Divides the delta by the slope's cosine when offsets are measured vertically and
        /// noggings are not rotated by slope; for example, 45 at 60 degrees gives 90.
        /// </summary>
        private double GetMeasureToDeltaInVector(ArrayNoggings arrayNoggings, double slope = 0)
        {

            double rez = GetMeasureToDeltaInVector(arrayNoggings, _nm?.Settings?.Block?.Block, Frame, _frameHost?.Document);
            if (_nm?.Settings?.Settings?.ExternalInternalType == ExternalInternalType.Vertically)
            {
                if (!_nm.Settings.Settings.RotateBySlope)
                {
                    rez /= slope.SafeCos();
                }
            }
            return rez;
        }

        /// <summary>
        /// Shift from the nogging center to the face that offsets are measured to, given 25 from
        /// center to top and 20 from center to bottom. MeasureTo Bottom gives +25 for a from-bottom
        /// array and -25 otherwise. Any other non-center setting gives -20 for a from-bottom array
        /// and +20 otherwise. Center gives 0, as does any exception.
        /// </summary>
        public static double GetMeasureToDeltaInVector(ArrayNoggings arrayNoggings, CustomConnectionBase block, TotalFrame frame, Document doc)
        {
            double rez = 0;
            try
            {
                if (arrayNoggings.MeasureOffsetsTo != MeasureTo.Center)
                {
                    CustomJoinDimensionAnalyzer cjda = new CustomJoinDimensionAnalyzer(block,
                        frame.GetCurrentLayerWidth(), doc);
                    
                    double center_To_Top_Or_Right = 0;
                    double center_To_Bot_Or_Left = 0;
                    cjda.GetDistanceFromCenter(frame.CommonWallFrameInfo.FrameV.BottomToTop, frame.CommonWallFrameInfo.FrameV.Normal,out center_To_Bot_Or_Left, out center_To_Top_Or_Right);
                    if (arrayNoggings.MeasureOffsetsTo == MeasureTo.Bottom)
                    {
                        if (arrayNoggings.ArrayDirection.IsFromBottom())
                        {
                            return center_To_Top_Or_Right;
                        }
                        return -center_To_Top_Or_Right;
                    }
                    if (arrayNoggings.ArrayDirection.IsFromBottom())
                    {
                        return -center_To_Bot_Or_Left;
                    }
                    return center_To_Bot_Or_Left;
                }
            }
            catch
            {
            }
            return rez;
        }


    }
}

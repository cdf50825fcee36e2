/*
 * Wraps a Revit element as an abstract host and builds a local frame for it: a facing direction
 * and three dimension lines for length, height and width. Construction sets the element, reads the
 * facing, builds the three lines from the points of the element's face edges, centres them and
 * turns them to match the location line and facing. If measures exist, it also builds a
 * real-length location line. Reference directions, location lookup, bounding and connection planes
 * all read these lines afterwards. Neighbour searches through filtered element collectors are
 * cached per category. A static factory chooses the concrete host subtype from the element's
 * category, class and location kind.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.GravityPoint;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods;
using ZenveFen.Revit.InsertExtensions.Insertion.Validators;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using ZenveFen.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.Base
{
    /// <summary>
    /// Derived hosts must supply GetFacingOrientation, which construction always calls, and
    /// GetLocationLine, which construction calls only when HasMeasures holds.
    /// </summary>
    public abstract class ElementHost : ElementHostBase
    {
        #region Protected fields

        /// <summary>
        /// Set by Initialize; every face, point, parameter and collector query in this class reads
        /// it.
        /// </summary>
        protected Element _element;

        /// <summary>
        /// Length line projected through the middle of the location line; it stays null when
        /// HasMeasures is false after the dimension lines are built.
        /// </summary>
        protected Line _realLengthLocationLine;

        /// <summary>
        /// Facing direction taken once during construction; it is the normal of one of the three
        /// defining planes and the direction the width line is turned to.
        /// </summary>
        protected XYZ fp;

        /// <summary>
        /// Filled on first read of OriginalLocationLine and kept afterwards.
        /// </summary>
        protected Line _originalLocationLine;

        #endregion Protected fields

        #region Private Fields

        // dictionary<BuiltInCategory_int, element ids of such category>
        private Dictionary<int, List<ElementId>> _aroundCurveElements;

        /// <summary>
        /// Cache of GetAroundElements results, keyed by the integer value of the category only.
        /// </summary>
        private Dictionary<int, List<ElementId>> _aroundElements;

        /// <summary>
        /// Result of InstanceVoidCutUtils.CanBeCutWithVoid, evaluated once in Construct.
        /// </summary>
        private bool _canBeCut;

        /// <summary>
        /// Set by the second constructor before Construct runs; the first constructor leaves it
        /// false.
        /// </summary>
        protected bool TopByProject;

        private Dictionary<Location, Plane> _sidePlanes;

        #endregion Private Fields

        #region Autodesk.Revit

        private FamilySymbol _familySymbol;

        #endregion Autodesk.Revit

        #region Constructors

        /// <summary>
        /// Sets no fields: the element is not stored and no geometry is computed, so Element,
        /// FacingDirection, the dimension lines and both caches stay unset until Construct is run
        /// on this instance.
        /// </summary>
        public ElementHost(Element element, bool conctructorWithNoConstructCalled) : base(element.Document)
        {
        }

        /// <summary>
        /// Stores TopByProject and then runs the full construction sequence; the third parameter is
        /// not read.
        /// </summary>
        public ElementHost(Element element, bool topByProject = false, bool constructorOverloadFix = false) : base(element.Document)
        {
            TopByProject = topByProject;
            Construct(element);
        }

        #endregion Constructors

        #region Properties

        public Element Element
        {
            get { return _element; }
            protected set { _element = value; }
        }

        public Line RealLengthLocationLine => _realLengthLocationLine;

        public Line OriginalLocationLine
        {
            get
            {
                // Computed once; later reads return the same line even if the element's location
                // has since changed.
                if (_originalLocationLine == null)
                {
                    _originalLocationLine = GetOriginalLocationLine();
                }

                return _originalLocationLine;
            }
        }

        /// <summary>
        /// Height, Width and Length are the approximate lengths of the three dimension lines, so
        /// they depend on SetDimensionLines having run.
        /// </summary>
        public double Height => _heightCurve.ApproximateLength;

        public double Width => _widthCurve.ApproximateLength;

        public double Length => _lengthCurve.ApproximateLength;

        public XYZ FacingDirection
        {
            get { return fp; }
            private set { fp = value; }
        }

        /// <summary>
        /// Defaults to the facing direction; ReverseDimensionLinesIfNeeded crosses it with the
        /// location line direction to decide which way the height line points.
        /// </summary>
        public virtual XYZ FacingToLeft => fp;

        public virtual bool IsFacesInsideHost => false;

        public virtual bool IsFacingFlipped()
        {
            return false;
        }

        public virtual bool IsHandFlipped()
        {
            return false;
        }

        public virtual bool CanBeCut => _canBeCut;

        /// <summary>
        /// Faces and transforms are collected again on every read; nothing is cached.
        /// </summary>
        public override List<FaceAndTransfom> AllFaces => FaceUtils.GetFacesAndTransformAll(_element, true).ToList();

        public override BuiltInCategory Category => (BuiltInCategory)Element.Category.Id.IntegerValue;

        /// <summary>
        /// Identity at this level, so the non-project branch of GetReferenceDirection passes
        /// directions and curves through unchanged unless a derived host overrides this.
        /// </summary>
        protected virtual Transform _transform => Transform.Identity;

        #endregion Properties

        #region Protected Methods

        /// <summary>
        /// The order of steps matters: each step reads something set by the one before it.
        /// </summary>
        protected void Construct(Element element)
        {
            if (element == null)
            {
                throw new Exception("Host element cannot be null.");
            }

            // Must come first: the facing, the face points and the void check below all read
            // _element.
            Initialize(element);

            // fp must exist before SetDimensionLines, which builds its facing plane and the width
            // line target from it.
            fp = GetFacingOrientation();

            SetDimensionLines();

            // Both caches start empty on each construction, so neighbour lists are gathered lazily
            // afterwards.
            _aroundCurveElements = new Dictionary<int, List<ElementId>>();
            _aroundElements = new Dictionary<int, List<ElementId>>();
            _canBeCut = InstanceVoidCutUtils.CanBeCutWithVoid(_element);

            // GetRealLengthLocationLine needs the height and length lines, which are only centred
            // and oriented when measures exist.
            if (!HasMeasures)
            {
                return;
            }

            _realLengthLocationLine = GetRealLengthLocationLine();
        }

        protected virtual void Initialize(Element element)
        {
            _element = element;
        }

        /// <summary>
        /// Returns a unit direction lying across the face that faceSearchingDirection points to. It
        /// uses project-based searching directions when topByProject is set, and the host's own
        /// dimension lines otherwise.
        /// </summary>
        public XYZ GetReferenceDirection(XYZ faceSearchingDirection, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            // Example: the first Top search direction is (0,0,1) and the face direction is
            // (1,0,0). Their cross product is (0,1,0), which is negated to (0,-1,0). A location
            // not listed below, or a zero search vector, returns XYZ.Zero.
            if (topByProject)
            {
                XYZ rd = XYZ.Zero;
                switch (location)
                {
                    case Location.End:
                    case Location.Start:
                    case Location.Left:
                    case Location.Right:
                    case Location.TopLeft:
                    case Location.BotLeft:
                        XYZ topSearch = GetSearchingDirectionsByProject(Location.Top).FirstOrDefault();
                        if (!VectorUtils.IsVectorsEqual(topSearch, XYZ.Zero))
                        {
                            rd = topSearch.CrossProduct(faceSearchingDirection).Negate().Normalize();
                        }

                        break;

                    case Location.Top:
                    case Location.Bot:
                    case Location.Inside:

                        // Top, Bot and Inside faces cross the End searching direction with the
                        // face direction; this is not negated.
                        XYZ widthSearch = GetSearchingDirectionsByProject(Location.End).FirstOrDefault();

                        if (!VectorUtils.IsVectorsEqual(widthSearch, XYZ.Zero))
                        {
                            rd = widthSearch.CrossProduct(faceSearchingDirection).Normalize();
                        }
                        break;
                }

                return rd;
            }
            else
            {
                // The face direction and both curves are taken into the element's local frame. The
                // result is returned in that frame and no transform back is applied here.
                var inverteOriginlaTransform = _transform.Inverse;

                XYZ fsdt = inverteOriginlaTransform.OfVector(faceSearchingDirection);

                var lccRT = inverteOriginlaTransform.OfLine(_lengthCurve);
                var lhcRT = inverteOriginlaTransform.OfLine(_heightCurve);

                return GetReferenceDirection(fsdt, lccRT, lhcRT, location, placeOnHostSideValidator, topByProject);
            }
        }

        /// <summary>
        /// Virtual hook so a host can replace the element-level rule while keeping the public entry
        /// point.
        /// </summary>
        protected virtual XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            return GetReferenceDirectionElementHostLevel(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topByProject);
        }

        /// <summary>
        /// Picks a rule from the location that the face direction matches, and falls back to the
        /// given location. Any location not handled below returns the zero vector, since
        /// referenceDirection starts as (0,0,0).
        /// </summary>
        protected XYZ GetReferenceDirectionElementHostLevel(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            XYZ referenceDirection = new XYZ();

            // The location derived from the direction takes priority. The location argument is
            // used only when the direction matches none of the six curve directions.
            Location? searchingDirectionLocation = GetLocationSearch(faceSearchingDirection, lengthCurve, heightCurve);

            if (!searchingDirectionLocation.HasValue)
            {
                searchingDirectionLocation = location;
            }

            if (searchingDirectionLocation.HasValue)
            {
                switch (searchingDirectionLocation.Value)
                {
                    case Location.TopLeft:
                    case Location.BotLeft:
                    case Location.Right:
                    case Location.Left:
                    case Location.End:
                    case Location.Start:

                        // Side and end faces use height × face. Example: height (0,0,1) and face
                        // (0,1,0) give (-1,0,0).
                        referenceDirection = heightCurve.Direction.CrossProduct(faceSearchingDirection).Normalize();

                        // Find perpendicular to height
                        // cross two directions

                        break;

                    case Location.Top:
                    case Location.Bot:
                    case Location.Inside:

                        // Top and bottom faces first cross length with height to get a vector
                        // normal to the length–height plane, then cross that with the face.
                        // Example: length (1,0,0) and height (0,0,1) give (0,-1,0); crossed with
                        // face (0,0,1) this gives (-1,0,0).
                        referenceDirection = lengthCurve.Direction.CrossProduct(heightCurve.Direction).Normalize().CrossProduct(faceSearchingDirection).Normalize();

                        // A zero result means the face direction is parallel to that normal or the
                        // curves are parallel. Two fallbacks follow, each negated: height × face,
                        // then length × face.
                        if (referenceDirection.IsVectorsEqual(XYZ.Zero))
                        {
                            referenceDirection = heightCurve.Direction.CrossProduct(faceSearchingDirection).Negate().Normalize();

                            if (referenceDirection.IsVectorsEqual(XYZ.Zero))
                            {
                                referenceDirection = lengthCurve.Direction.CrossProduct(faceSearchingDirection).Negate().Normalize();
                            }
                        }

                        break;

                    default:
                        break;
                }
            }

            return referenceDirection;
        }

        /// <summary>
        /// Virtual so hosts can build their dimension lines differently; the default is the
        /// element-level routine below.
        /// </summary>
        protected virtual void SetDimensionLines()
        {
            SetDimensionLinesElementHostLevel();
        }

        /// <summary>
        /// Builds the length, height and width lines from three planes through the origin. Their
        /// normals are the facing, the location line direction and the cross product of those two.
        /// </summary>
        protected void SetDimensionLinesElementHostLevel()
        {
            XYZ locationLineDirection = GetLocationLineDirection();

            XYZ origin = new XYZ();

            // Example: with location direction (1,0,0) and facing (0,1,0), the third normal is
            // (1,0,0)×(0,1,0) = (0,0,1).
            Plane fd = PlaneUtils.NewPlane(fp, origin);
            Plane lld = PlaneUtils.NewPlane(locationLineDirection, origin);
            Plane comp = PlaneUtils.NewPlane(locationLineDirection.CrossProduct(fp), origin);

            var points = GetAllPointsInGeometry();

            // Each line comes from the two planes whose normals are both perpendicular to it.
            // Length comes from the facing and cross planes and so runs along the location line.
            // Height comes from the location and facing planes and so runs along the cross normal.
            // Width comes from the cross and location planes and so runs along the facing.
            _lengthCurve = GetDimensionLine(fd, comp, points);
            _heightCurve = GetDimensionLine(lld, fd, points);
            _widthCurve = GetDimensionLine(comp, lld, points);

            // Without measures, Center is not set and the lines are neither moved nor reversed.
            if (!HasMeasures)
            {
                return;
            }

            Center = GetCenterPoint(_lengthCurve, _widthCurve, _heightCurve, origin);

            // The lines are centred first and then their directions are aligned to the host frame.
            MoveDimensionLinesToPoint(Center);
            ReverseDimensionLinesIfNeeded(locationLineDirection);
        }

        /// <summary>
        /// Points are gathered into a set with the shared point comparer, so corners repeated on
        /// neighbouring faces count once.
        /// </summary>
        protected virtual HashSet<XYZ> GetAllPointsInGeometry()
        {
            return FaceUtils.GetPointsOfFaceEadges(DimensionFaces).ToHashSetExt(_pointEqualityComparer);
        }

        protected virtual List<Face> DimensionFaces => FaceUtils.GetFacesAll(_element);

        /// <summary>
        /// Returns the H value and falls back to the instance or type "Thickness" parameter only
        /// when H is exactly zero.
        /// </summary>
        protected double GetHeightParameterValue()
        {
            double result = BeamUtils.GetH(_element);
            if (result == 0)
            {
                result = _element.GetParameterValueInstaceOrTypeDoubleNotNulable("Thickness");
            }

            return result;
        }

        protected double GetWidthParameterValue()
        {
            return BeamUtils.GetB(_element);
        }

        /// <summary>
        /// Checking if vectors is equal to fd, comp or lld. If not - we will flip.
        /// Searching for right orientation.
        /// </summary>
        /// <param name="locationLineDirection">Direction of location line curve (Range or Element Location).</param>
        private void ReverseDimensionLinesIfNeeded(XYZ locationLineDirection)
        {
            // Expected height direction is location direction × FacingToLeft. Example:
            // (1,0,0)×(0,1,0) = (0,0,1), so a height line pointing down is reversed to point up.
            XYZ widthCurve = locationLineDirection.CrossProduct(FacingToLeft);

            if (!locationLineDirection.IsAlmostEqualTo(_lengthCurve.Direction))
            {
                _lengthCurve = _lengthCurve.ReverseLine();
            }
            // The width line is made to point along fp, and the length line along the location
            // line above.
            if (!fp.IsAlmostEqualTo(_widthCurve.Direction))
            {
                _widthCurve = _widthCurve.ReverseLine();
            }
            if (!widthCurve.IsAlmostEqualTo(_heightCurve.Direction))
            {
                _heightCurve = _heightCurve.ReverseLine();
            }
        }

        /// <summary>
        /// Projects the length line onto the plane through the location line's middle whose normal
        /// is the height direction. It then projects the result onto the plane through the same
        /// point whose normal is the facing, so the line runs along that plane pair's intersection
        /// through the middle.
        /// </summary>
        private Line GetRealLengthLocationLine()
        {
            XYZ middle = GetLocationLine().GetCenter();

            Plane hdll = PlaneUtils.NewPlane(_heightCurve.Direction, middle);
            // GetFacingOrientation is called again here rather than reading fp.
            Plane wfo = PlaneUtils.NewPlane(GetFacingOrientation(), middle);

            Line result = ProjectionUtils.LineProjectationOnPlane(hdll, _lengthCurve);
            result = ProjectionUtils.LineProjectationOnPlane(wfo, result);
            return result;
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Uses the element's curve location when it has one. That curve must be a Line for the
        /// cast to succeed. Any other location kind falls back to LengthCurve.
        /// </summary>
        private Line GetOriginalLocationLine()
        {
            LocationCurve locCurve = _element.Location as LocationCurve;

            if (locCurve == null)
            {
                return LengthCurve;
            }
            return (Line)locCurve.Curve;
        }

        /// <summary>
        /// Keeps only faces whose intersection test with the line returns Subset or Superset; every
        /// other result is left out.
        /// </summary>
        private List<FaceAndTransfom> GetFacesOnLine(Line line)
        {
            var allFaceAndTransforms = new List<FaceAndTransfom>();

            var facesFaceAndTransforms = FaceUtils.GetFacesAndTransformAll(_element, true);
            foreach (var faceFaceAndTransform in facesFaceAndTransforms)
            {
                var intersectionResult = faceFaceAndTransform.Intersect(line);

                if (intersectionResult == SetComparisonResult.Subset || intersectionResult == SetComparisonResult.Superset)
                {
                    allFaceAndTransforms.Add(faceFaceAndTransform);
                }
            }

            return allFaceAndTransforms;
        }

        /// <summary>
        /// Among faces meeting the line, the one whose normal is parallel to faceSearchingDirection
        /// wins. If none is parallel, the first matching face is returned. If no face meets the
        /// line, null is returned.
        /// </summary>
        public FaceAndTransfom GetFaceOnLine(Line line, XYZ faceSearchingDirection)
        {
            var faces = GetFacesOnLine(line);

            var rightFace = faces.FirstOrDefault(f => f.GetNormal().AreParallel(faceSearchingDirection));

            if (rightFace == null)
            {
                if (faces.Count > 0)
                {
                    return faces.First();
                }

                return null;
            }

            return rightFace;
        }

        /// <summary>
        /// The element's location must be a line-based LocationCurve here; the result is that
        /// line's unit direction.
        /// </summary>
        public virtual XYZ GetLocationLineDirection()
        {
            return ((_element.Location as LocationCurve).Curve as Line).Direction;
        }

        /// <summary>
        /// Returns instances of the host's own category whose model bounding boxes intersect the
        /// host's box, with the host itself excluded.
        /// </summary>
        public override List<Element> GetElementsInBoundingBox()
        {
            var boundingBox = _element.get_BoundingBox(null);

            var boundingBoxIntersectsFilter = new BoundingBoxIntersectsFilter(BoundingBoxUtils.GetOutline(_element.Document, boundingBox.Min, boundingBox.Max));

            var fec = new FilteredElementCollector(_element.Document);

            return fec
                .WherePasses(boundingBoxIntersectsFilter)
                .Excluding(new List<ElementId>() { _element.Id })
                .OfCategory((BuiltInCategory)_element.Category.Id.IntegerValue)
                .WhereElementIsNotElementType()
            .ToList();
        }

        /// <summary>
        /// Repeated calls for the same category return the cached list without a new search.
        /// </summary>
        public IEnumerable<ElementId> GetAroundCurveElements(BuiltInCategory category)
        {
            if (_aroundCurveElements.ContainsKey((int)category))
            {
                return _aroundCurveElements[(int)category];
            }

            var e = Element;
            var l = LengthCurve;

            // The host's model bounding box is enlarged with a factor of 1.5 before filtering, so
            // curve-driven elements just outside the host are still found.
            var outLine = BoundingBoxUtils.GetOutline(e.get_BoundingBox(null));

            outLine.Scale(1.5);

            var excludingElementIds = new List<ElementId>() { e.Id };

            var fec = new FilteredElementCollector(e.Document);

            var boundingBoxFilter = new BoundingBoxIntersectsFilter(outLine);

            var categoryId = new ElementId(category);

            var result = fec.WherePasses(boundingBoxFilter)
                .WhereElementIsNotElementType()
                .OfCategoryId(categoryId)
                .Excluding(excludingElementIds)
                .WhereElementIsCurveDriven()
                .Where(x => x.IsValidObject)
                .Select(x => x.Id)
            .ToList();

            _aroundCurveElements.Add((int)category, result);

            return result;
        }

        /// <summary>
        /// The cache key is the category alone. A later call with another maxSearchDistance returns
        /// the list found with the first distance.
        /// </summary>
        public IEnumerable<ElementId> GetAroundElements(BuiltInCategory category, double maxSearchDistance)
        {
            if (_aroundElements.ContainsKey((int)category))
            {
                return _aroundElements[(int)category];
            }

            var e = Element;
            var l = LengthCurve;

            var outLine = BoundingBoxUtils.GetOutline(e.get_BoundingBox(null));

            var excludingElementIds = new List<ElementId>() { e.Id };

            var fec = new FilteredElementCollector(e.Document);

            // Uses the host's unscaled box with maxSearchDistance as the filter tolerance, instead
            // of scaling the box.
            var boundingBoxFilter = new BoundingBoxIntersectsFilter(outLine, maxSearchDistance);

            var categoryId = new ElementId(category);

            var result = fec.WherePasses(boundingBoxFilter)
                .WhereElementIsNotElementType()
                .OfCategoryId(categoryId)
                .Excluding(excludingElementIds)
                .Where(x => x.IsValidObject)
                .Where(x => !IsPartAndIsSplit(x))
                .Select(x => x.Id)
            .ToList();

            _aroundElements.Add((int)category, result);

            return result;
        }

        /// <summary>
        /// True only for a Part that PartUtilities reports as split; any other element returns
        /// false.
        /// </summary>
        public static bool IsPartAndIsSplit(Element e)
        {
            return e is Part && PartUtilities.IsPartSplitted(e as Part);
        }

        /// <summary>
        /// Matches a direction against the six signed host directions. Width is always read from
        /// WidthCurve, while length and height can be replaced by the arguments.
        /// </summary>
        public Location? GetLocationSearch(XYZ direction, Line lengthCurve = null, Line heightCurve = null)
        {
            if (lengthCurve == null)
            {
                lengthCurve = LengthCurve;
            }
            if (heightCurve == null)
            {
                heightCurve = HeightCurve;
            }

            // The tests run in order ±width, ±length, ±height, and the first match wins. Example:
            // the negated length direction returns BotLeft. A direction matching none of them
            // returns null.
            if (direction.IsAlmostEqualTo(WidthCurve.Direction))
            
                return Location.End;
            else if (direction.IsAlmostEqualTo(-WidthCurve.Direction))
            
                return Location.Start;
            
            else if (direction.IsAlmostEqualTo(lengthCurve.Direction))
            
                return Location.TopLeft;
            
            else if (direction.IsAlmostEqualTo(-lengthCurve.Direction))
            
                return Location.BotLeft; 
            
            else if (direction.IsAlmostEqualTo(heightCurve.Direction))
            
                return Location.Top;
            
            else if (direction.IsAlmostEqualTo(-heightCurve.Direction))
            
                return Location.Bot;
            
            return null;
        }

        #endregion Public Methods

        #region Abstract methods

        /// <summary>
        /// Supplies fp during Construct and the facing plane of GetRealLengthLocationLine.
        /// </summary>
        public abstract XYZ GetFacingOrientation();

        public abstract Line GetLocationLine();

        #endregion Abstract methods

        #region public methods

        /// <summary>
        /// Regenerates the document and then asks GravityPointManager for the centre of gravity of
        /// this element. Any exception is swallowed and gives null.
        /// </summary>
        public override XYZ GetGravityPoint()
        {
            try
            {
                var gravityPointManager = new GravityPointManager();

                _element.Document.RegenerateDocument();

                List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>> gravityPointErroLogDataItem = new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>();

                var result = gravityPointManager.CalculateGravityPoint(_element.Document, DetailSettings.SmartDetailsTransaction, true, _element, ref gravityPointErroLogDataItem);

                return result?.Point;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Intersects the line with the element's faces, computed with references, and takes the
        /// intersection point farthest from the line's start.
        /// </summary>
        public override FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint)
        {
            Options opt = new Options();
            opt.ComputeReferences = true;
            var intersectionPoints = IntersectionUtils.FindIntersectionsWithFaces(searchingLine, _element, opt);

            var farestPoint = GetFarestPoint(searchingLine.GetEndPoint(0), intersectionPoints.Select(x => x.Item1));

            intersectionPoint = farestPoint;

            // When several faces meet at that farthest point, such as along a shared edge, the
            // face whose normal is parallel to the line in either direction is preferred.
            if (intersectionPoint != null && intersectionPoints.Count > 1 && intersectionPoints.FindAll(x => x.Item1.IsTwoPointsEqual(farestPoint)).Count > 1)
            {
                for (int i = 0; i < intersectionPoints.Count; i++)
                {
                    if (intersectionPoints[i].Item1.IsTwoPointsEqual(farestPoint) && intersectionPoints[i].Item2.GetNormal().IsVectorsEqualAnySide(searchingLine.Direction))
                    {
                        return intersectionPoints[i].Item2;
                    }
                }
            }

            // Otherwise the first face at the farthest point is returned, or null when no
            // intersection matches it.
            var findIndex = intersectionPoints.FindIndex(x => x.Item1.IsTwoPointsEqual(farestPoint));

            if (findIndex >= 0)
            {
                return intersectionPoints.ElementAt(findIndex).Item2;
            }

            return null;
        }

        /// <summary>
        /// The default host applies no insertion checks for any rule.
        /// </summary>
        public virtual IInsertionValidator GetInsertionValidator(SDRule rule)
        {
            return new Insertion.Validators.EmptyValidator();
        }

        #endregion public methods

        #region static methods

        /// <summary>
        /// The order of the checks decides the host type, because many elements pass more than one
        /// test. A window family instance gets WindowHost before the generic FamilyInstance tests
        /// are reached. Point-based structural foundations are handled before columns. Only
        /// StructuralFramingHost receives topByProject. An element that is not a FamilyInstance and
        /// matches no earlier test gives null.
        /// </summary>
        public static ElementHost GetObjectHost(Element element, bool topByProject = false)
        {
            int? catId = element.Category?.Id.IntegerValue;

            if (catId == (int)BuiltInCategory.OST_Windows)
            {

                return new WindowHost((FamilyInstance)element);
            }

            if (element is Part)
            {
                return new PartHost(element as Part);
            }

            if (element is Panel)
            {
                return new CurtainPanelHost(element as Panel);
            }

            if (element is MEPCurve)
            {
                return new MepHost(element as MEPCurve);
            }

            // Fabrication categories are tested by category, not by class, ahead of walls, floors
            // and roofs.
            if (SmartDetailSupportedCategories.IfFabricationParts(element.GetBuiltinCategoryOfElement()))
            {
                return new FabricationMepHost(element as FabricationPart);
            }

            if (element is Wall)
            {
                return new WallHost(element as Wall);
            }

            if (element is Floor)
            {
                return new FloorHost(element as Floor);
            }

            if (element is RoofBase)
            {
                return new RoofHost(element as RoofBase);
            }

            if (element is WallFoundation)
            {
                return new WallFoundationHost(element as WallFoundation);
            }

            if (catId == (int)BuiltInCategory.OST_StructuralFoundation && element.Location is LocationPoint && element is FamilyInstance)
            {
                return new PointBasedFamilyInstanceHeightBasisZ(element as FamilyInstance);
            }

            if (ElementHost.IsStrColumnHostSmartDetails(element))
            {
                return new StrColumnHost(element as FamilyInstance);
            }

            // Structural framing is split by location kind: curve-based framing goes to
            // StructuralFramingHost and point-based framing goes to FamilyInstanceHost.
            if (catId == (int)BuiltInCategory.OST_StructuralFraming && element.Location is LocationCurve)
            {
                return new StructuralFramingHost((FamilyInstance)element, topByProject);
            }

            if (catId == (int)BuiltInCategory.OST_StructuralFraming && element.Location is LocationPoint)
            {
                return new FamilyInstanceHost((FamilyInstance)element, false);
            }

            if (catId == (int)BuiltInCategory.OST_GenericModel && element is FamilyInstance)
            {
                return new GenericModelHost(element as FamilyInstance);
            }

            // Any remaining point-located family instance comes before the catch-all
            // FamilyInstanceHost.
            if (element.Location is LocationPoint && element is FamilyInstance)
            {
                return new PointBasedHost(element as FamilyInstance);
            }

            if (element is FamilyInstance)
            {
                return new FamilyInstanceHost(element as FamilyInstance, false);
            }

            return null;
        }

        /// <summary>
        /// Any exception while reading the category or location gives false.
        /// </summary>
        public static bool IsStrColumnHostSmartDetails(Element element)
        {
            try
            {
                return element.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralColumns && element.Location is LocationPoint && element is FamilyInstance;
            }
            catch
            {
            }

            return false;
        }

        #endregion static methods

        #region GetElementPlane

        public SixBoundingPlanes GetBoundingPlanes()
        {
            XYZ topLeftDirection = GetTopLeftDirectionConnectionLogic(out XYZ topDirection);

            // закрывающие плоскости
            var closingHeight = GetElementPlane(ConnectionDirection.FlipTopRight, HeightCurve.GetEndPoint(1)).First();
            // Each pair starts with a default endpoint and is swapped below. First() cannot fail
            // here, because each of these six connection directions adds exactly one plane in
            // GetElementPlane.
            var closingHeight2 = GetElementPlane(ConnectionDirection.FlipBottomLeft, HeightCurve.GetEndPoint(0)).First();

            var closingWidth = GetElementPlane(ConnectionDirection.FlipBottomRight, WidthCurve.GetEndPoint(0)).First();
            var closingWidth2 = GetElementPlane(ConnectionDirection.FlipTopLeft, WidthCurve.GetEndPoint(1)).First();

            var closingLength = GetElementPlane(ConnectionDirection.FlipRightLeft, LengthCurve.GetEndPoint(0)).First();
            var closingLength2 = GetElementPlane(ConnectionDirection.FlipLeftRight, LengthCurve.GetEndPoint(1)).First();

            // When the top-left direction does not point to the side of the height line, the two
            // height planes swap endpoints.
            if (!topLeftDirection.IsVectorPointingToSide(HeightCurve.Direction))
            {
                closingHeight = GetElementPlane(ConnectionDirection.FlipTopRight, HeightCurve.GetEndPoint(0)).First();
                closingHeight2 = GetElementPlane(ConnectionDirection.FlipBottomLeft, HeightCurve.GetEndPoint(1)).First();
            }

            // The width pair swaps when the top direction does point to the side of the width
            // line. This test is not negated, unlike the height and length tests.
            if (topDirection.IsVectorPointingToSide(WidthCurve.Direction))
            {
                closingWidth = GetElementPlane(ConnectionDirection.FlipBottomRight, WidthCurve.GetEndPoint(1)).First();
                closingWidth2 = GetElementPlane(ConnectionDirection.FlipTopLeft, WidthCurve.GetEndPoint(0)).First();
            }

            // The length pair is tested against top × top-left and swaps when that vector does not
            // point to the side of the length line.
            if (!topDirection.CrossProduct(topLeftDirection).IsVectorPointingToSide(LengthCurve.Direction))
            {
                closingLength = GetElementPlane(ConnectionDirection.FlipRightLeft, LengthCurve.GetEndPoint(1)).First();
                closingLength2 = GetElementPlane(ConnectionDirection.FlipLeftRight, LengthCurve.GetEndPoint(0)).First();
            }

            return new SixBoundingPlanes(closingHeight, closingHeight2, closingWidth, closingWidth2, closingLength, closingLength2);
        }

        /// <summary>
        /// Places the connection planes at the host's Center, so it depends on SetDimensionLines
        /// having set it.
        /// </summary>
        public virtual List<Plane> GetElementPlane(ConnectionDirection connectionDirection)
        {
            var origin = Center;
            return GetElementPlane(connectionDirection, origin);
        }

        /// <summary>
        /// Returns planes through origin with normals taken from the top and top-left connection
        /// directions or from the length line. FlipAll, FlipTopLeft2 and None each give a pair of
        /// opposite planes.
        /// </summary>
        protected List<Plane> GetElementPlane(ConnectionDirection connectionDirection, XYZ origin)
        {
            XYZ topLeftDirection = GetTopLeftDirectionConnectionLogic(out XYZ topDirection);

            var connectedPlanes = new List<Plane>();
            switch (connectionDirection)
            {
                case ConnectionDirection.FlipBottomRight:
                case ConnectionDirection.FlipBottomRight2:

                    connectedPlanes.Add(PlaneUtils.NewPlane(topDirection, origin));

                    break;
                case ConnectionDirection.FlipTopLeft:

                    connectedPlanes.Add(PlaneUtils.NewPlane(-topDirection, origin));

                    break;

                case ConnectionDirection.FlipTopRight:
                    connectedPlanes.Add(PlaneUtils.NewPlane(topLeftDirection, origin));
                    break;

                case ConnectionDirection.FlipBottomLeft:
                    connectedPlanes.Add(PlaneUtils.NewPlane(-topLeftDirection, origin));
                    break;

                case ConnectionDirection.FlipAll:
                    connectedPlanes.Add(PlaneUtils.NewPlane(topLeftDirection, origin));
                    connectedPlanes.Add(PlaneUtils.NewPlane(-topLeftDirection, origin));
                    break;

                case ConnectionDirection.FlipTopLeft2:
                    connectedPlanes.Add(PlaneUtils.NewPlane(topDirection, origin));
                    connectedPlanes.Add(PlaneUtils.NewPlane(-topDirection, origin));
                    break;

                case ConnectionDirection.FlipRightLeft:
                    connectedPlanes.Add(PlaneUtils.NewPlane(-LengthCurve.Direction, origin));

                    break;

                case ConnectionDirection.FlipLeftRight:

                    connectedPlanes.Add(PlaneUtils.NewPlane(LengthCurve.Direction, origin));

                    break;

                case ConnectionDirection.None:
                    connectedPlanes.Add(PlaneUtils.NewPlane(LengthCurve.Direction, origin));
                    connectedPlanes.Add(PlaneUtils.NewPlane(-LengthCurve.Direction, origin));

                    break;

                // These directions, like any unlisted one, return an empty list.
                case ConnectionDirection.FlipBothForward:
                    break;

                case ConnectionDirection.FlipBothBackward:
                    break;

                case ConnectionDirection.FlipMiddle:
                    break;

                case ConnectionDirection.FlipBottom:
                    break;

                case ConnectionDirection.FlipTop:
                    break;

                default:
                    break;
            }

            return connectedPlanes;
        }

        /// <summary>
        /// Outline of the element's bounding box as given by BoundingBoxUtils.
        /// </summary>
        public virtual Outline GetOutline()
        {
            return BoundingBoxUtils.GetOutline(Element);
        }

        /// <summary>
        /// A plain host reports only its own element id.
        /// </summary>
        public virtual List<ElementId> GetHostId()
        {
            return new List<ElementId>() { Element.Id };
        }

        #endregion GetElementPlane
    }
}

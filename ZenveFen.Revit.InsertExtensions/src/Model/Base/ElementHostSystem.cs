/*
 * Combines several element hosts so they can be handled as one host. The constructor drops hosts
 * whose element id repeats. It then builds the base state from the first host's element. Finally
 * it fits length, height and width dimension lines around the dimension-curve endpoints of every
 * member. Faces, bounding-box elements, outline and host ids are collected over all members, while
 * orientation, location line and category come from the first member alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;

namespace ZenveFen.Revit.InsertExtensions.Model.Base
{
    public class ElementHostSystem : ElementHost
    {
        private XYZ _facingDirection;
        private XYZ _handDirection;
        /// <summary>
        /// Keyed by the element's integer id, so each element is held once; for a repeated id the
        /// first host seen is kept.
        /// </summary>
        private Dictionary<int, ElementHost> _elementHosts;

        public IEnumerable<ElementHost> ElementHosts => _elementHosts.Values;

        /// <summary>
        /// Concatenates each member's faces in member order; faces are not deduplicated across
        /// members.
        /// </summary>
        public override List<FaceAndTransfom> AllFaces
        {
            get
            {
                List <FaceAndTransfom> allFaces = new List<FaceAndTransfom>();
                foreach (var eh in ElementHosts)
                {
                    allFaces.AddRange(eh.AllFaces);
                }
                return allFaces;
            }
        }

        public override BuiltInCategory Category => ElementHosts.First().Category;

       

        [SuppressMessage("ReSharper", "PossibleInvalidCastExceptionInForeachLoop")]
        public ElementHostSystem(IEnumerable<ElementHost> elementHosts) : base(elementHosts.First().Element,true)
        {
            if (elementHosts == null || elementHosts.FirstOrDefault() == null)
                throw new ArgumentException("Elements Host collection must be not null and not empty","elementsHosts");
            
            // Members must be stored before Initialize runs, because Initialize and the overrides
            // it calls read ElementHosts.
            InitializeElementHosts(elementHosts);

            Construct(elementHosts.First().Element);

            Initialize();
        }

        public override XYZ GetFacingOrientation() => GetFirstHost().GetFacingOrientation();

        private ElementHost GetFirstHost()
        {
            return ElementHosts.FirstOrDefault();
        }

        public override Line GetLocationLine() => GetFirstHost().GetLocationLine();

        public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

        public override List<Element> GetElementsInBoundingBox()
        {
            return _elementHosts.Values.SelectMany(elementHost => elementHost.GetElementsInBoundingBox()).ToList();
        }
        
        /// <summary>
        /// Gathers the intersections of the line with the faces of every member's element and keeps
        /// the point farthest from the line's start. It then returns the face of the first
        /// intersection equal to that point within tolerance. The out point is set before the
        /// search, and null is returned when no intersection matches.
        /// </summary>
        public override FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint)
        {
            List<Tuple<XYZ, FaceAndTransfom>> iterSections = new List<Tuple<XYZ, FaceAndTransfom>>();
            foreach (var elementHost in ElementHosts)
            {
                iterSections.AddRange(IntersectionUtils.FindIntersectionsWithFaces(searchingLine, elementHost.Element, null));
            }

            var farestPoint = GetFarestPoint(searchingLine.GetEndPoint(0),
                iterSections.Select(x => x.Item1));

            intersectionPoint = farestPoint;

            var indexOfFaceWithFarestPoint =
                iterSections.FindIndex(x => PointUtils.IsTwoPointsEqual(x.Item1, farestPoint));
            if (indexOfFaceWithFarestPoint >= 0)
            {
                return iterSections.ElementAt(indexOfFaceWithFarestPoint).Item2;
            }

            return null;
        }

        /// <summary>
        /// Averages only the non-null member gravity points; for example, (0,0,0) and (2,4,0) give
        /// (1,2,0).
        /// </summary>
        public override XYZ GetGravityPoint()
        {
            var point = new XYZ();
            var count = 0;
            foreach (var elementHost in ElementHosts)
            {
                var localPoint = elementHost.GetGravityPoint();
                if (localPoint != null)
                {
                    point += localPoint;
                    count +=1 ;
                }
            }

            return point/count;
        }

        /// <summary>
        /// Returns the first member, in dictionary enumeration order, whose IsPointInsideHost
        /// accepts the point, or null.
        /// </summary>
        public ElementHost GetElementHost(XYZ point)
        {
            foreach (var elementHost in ElementHosts)
            {
                if (elementHost.IsPointInsideHost(point))
                    return elementHost;
            }

            return null;
        }
    
        /// <summary>
        /// Facing comes from the first member's facing orientation and hand from its length curve
        /// direction; both must be set before SetDimensionLines uses them.
        /// </summary>
        private void Initialize()
        {
            var elementHost = ElementHosts.FirstOrDefault();

            _facingDirection = GetFacingOrientation();
            _handDirection = elementHost.LengthCurve.Direction;
            SetDimensionLines();
        }

        

        private void InitializeElementHosts(IEnumerable<ElementHost> elementHosts)
        {
            _elementHosts = new Dictionary<int, ElementHost>();

            foreach (var host in elementHosts)
            {
                var key = host.Element.Id.IntegerValue;
                if (_elementHosts.ContainsKey(key)) continue;
                _elementHosts.Add(key, host);
            }
        }

        private void SetDimensionLines()
        {
            XYZ gravityPoint = new XYZ();
            // The three planes pass through the origin, with normals facing, hand and hand ×
            // facing; each dimension line is derived from a pair of them and the full vertex list.
            var facing = PlaneUtils.NewPlane(_facingDirection, gravityPoint);
            var hand = PlaneUtils.NewPlane(_handDirection, gravityPoint);
            var normalToFacingAndHand = PlaneUtils.NewPlane(_handDirection.CrossProduct(_facingDirection), gravityPoint);

            

            var allVertexes = GetAllVertexes().ToList();
            LengthCurve = GetDimensionLine(facing,normalToFacingAndHand,allVertexes);
            HeightCurve = GetDimensionLine(hand,facing, allVertexes);
            WidthCurve = GetDimensionLine(normalToFacingAndHand,hand,allVertexes);

            Center = GetCenterPoint(_lengthCurve,_widthCurve,_heightCurve,gravityPoint);

            // The lines are moved to the computed center first and only then flipped, so the flip
            // acts on the centred lines.
            MoveDimensionLinesToPoint(Center);

            ReverseDimensionLinesIfNeeded();
        }

        private void ReverseDimensionLinesIfNeeded()
        {
            LengthCurve = ReverseLineIfNeeded(LengthCurve, _handDirection);
            WidthCurve = ReverseLineIfNeeded(WidthCurve, _facingDirection);
            // Height is made to follow hand × (−facing); with hand (1,0,0) and facing (0,1,0) this
            // is (0,0,−1), so height points downward.
            HeightCurve = ReverseLineIfNeeded(HeightCurve, _handDirection.CrossProduct(-_facingDirection));
        }

        /// <summary>
        /// Any direction that is not almost equal to the wanted one triggers reversal, not only the
        /// exactly opposite one.
        /// </summary>
        private Line ReverseLineIfNeeded(Line dimensionLine, XYZ shouldHaveDirection)
        {
            if (!shouldHaveDirection.IsAlmostEqualTo(dimensionLine.Direction))
                return LineUtils.ReverseLine(dimensionLine);
            return dimensionLine;
        }

        /// <summary>
        /// Yields six endpoints per member, lazily; SetDimensionLines materializes them once with
        /// ToList.
        /// </summary>
        IEnumerable<XYZ> GetAllVertexes()
        {
            foreach (var host in ElementHosts)
            {
                yield return host.LengthCurve.GetEndPoint(0);
                yield return host.LengthCurve.GetEndPoint(1);
                yield return host.WidthCurve.GetEndPoint(0);
                yield return host.WidthCurve.GetEndPoint(1);
                yield return host.HeightCurve.GetEndPoint(0);
                yield return host.HeightCurve.GetEndPoint(1);
            }
            
        }

        public override Outline GetOutline()
        {
            var hostElements = ElementHosts.Select(x => x.Element).ToList();
            // The outline is built from the members' elements, not from the dimension lines.
            return BoundingBoxUtils.GetOutline(hostElements);
        }

        public override List<ElementId> GetHostId()
        {
            return ElementHosts.Select(x => x.Element.Id).ToList();
        }
    }


}

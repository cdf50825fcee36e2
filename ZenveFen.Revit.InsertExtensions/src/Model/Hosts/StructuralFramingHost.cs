/*
 * Specialises the family-instance host for structural framing. The location line is reversed when
 * the instance is hand-flipped, and facing is the negated FacingOrientation or, in project-top
 * mode, a horizontal vector from the beam direction. Reference directions and side offsets change
 * sign for the Front, Back and Bottom sides. Outside project-top mode, reference directions are
 * also mapped through the instance transform. After the base dimension lines are built, the length
 * and height curves are projected onto a plane through the centre of the location line.
 */
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class StructuralFramingHost : FamilyInstanceHost
    {
        Transform _transformInstance;
        /// <summary>
        /// The instance transform is read once on first access and reused afterwards.
        /// </summary>
        protected override Transform _transform => _transformInstance == null ? _transformInstance = ((FamilyInstance)Element).GetTransform() : _transformInstance;

        public StructuralFramingHost(FamilyInstance element, bool topByProject) : base(element, topByProject)
        { }

        public override XYZ FacingToLeft
        {
            // Reversed when the facing is not flipped and kept when it is, the reverse of what
            // IsFacingFlipped alone suggests.
            get
            {
                if (!IsFacingFlipped())
                    return -fp;
                return fp;
            }
        }

        public override bool IsFacingFlipped() => base.IsFacingFlipped();

        /// <summary>
        /// The flip state is ignored here. In project-top mode the direction crossed with Z gives a
        /// horizontal normal, e.g. (1,0,0) × (0,0,1) = (0,-1,0).
        /// </summary>
        public override XYZ GetFacingOrientation()
        {
            var result = -((FamilyInstance)_element).FacingOrientation;
            if (TopByProject)
                result = GetLocationLineDirection().CrossProduct(XYZ.BasisZ);
            return result;
        }

        public override XYZ GetLocationLineDirection()
        {
            var instance = _element as FamilyInstance;
            if (instance.Location is LocationCurve)
                return GetLocationLine().Direction;
            return instance.HandOrientation;
        }

        public override Line GetLocationLine()
        {
            if (_element.Location is LocationCurve)
            {
                var line = (_element.Location as LocationCurve).Curve as Line;

                // Reversing on HandFlipped keeps the line's direction, and with it
                // GetLocationLineDirection, consistent with the flip.
                if (!((FamilyInstance)_element).HandFlipped)
                    return line;
                else
                    return LineUtils.ReverseLine(line);
            }
            return _lengthCurve;
        }

        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, FramingExtensions4D.Forms.SmartDetails.WorkShop.Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topOnProject)
        {
            var result = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topOnProject);

            // These three sides take the opposite sign. If the base also reversed the vector for a
            // downward search, the two reversals cancel.
            if (location == FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Front ||
                location == FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Back ||
                location == FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Bottom)
                result = -result;
            // OfVector applies only the instance's rotation and scale, not its translation, to
            // carry the direction into model space.
            if (!topOnProject)
                result = ((FamilyInstance)Element).GetTransform().OfVector(result);
            return result;
        }

        protected override void SetDimensionLines()
        {
            base.SetDimensionLines();

            // Nothing is adjusted when the base class found no measures.
            if (!HasMeasures)
                return;

            var hostLocationLine = _element.GetLocationCurveCurveRecalculated() as Line;

            // In project-top mode both beam endpoints are recalculated from facing and height
            // direction; any failure keeps the recalculated location curve.
            if (TopByProject)
            {
                try
                {
                    var facing = GetFacingOrientation();
                    var normal = _heightCurve.Direction;

                    var curve = _element.GetLocationCurveCurve();
                    var newPoint1 = BeamUtils.RecalculateBeamPoint(_element, CurveUtils.GetEndPoint(curve, 0), facing, normal);
                    var newPoint2 = BeamUtils.RecalculateBeamPoint(_element, CurveUtils.GetEndPoint(curve, 1), facing, normal);

                    hostLocationLine = LineUtils.NewLineBound(newPoint1, newPoint2);
                }
                catch { }
            }

            // Projecting onto a plane through the line's centre moves the length and height curves
            // to the beam's mid-section.
            var plane = PlaneUtils.NewPlane(fp, LineUtils.GetCenter(hostLocationLine));

            _lengthCurve = ProjectionUtils.LineProjectationOnPlane(plane, _lengthCurve);
            _heightCurve = ProjectionUtils.LineProjectationOnPlane(plane, _heightCurve);
        }

        /// <summary>
        /// Keeps the same sign rule as GetReferenceDirection: Bottom with 0.1 gives -0.1, and Left
        /// with 0.1 gives 0.1.
        /// </summary>
        public override double GetOldSideOffset(FramingExtensions4D.Forms.SmartDetails.WorkShop.Location insertDirection, double offset)
        {
            return (insertDirection != FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Front &&
                insertDirection != FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Back &&
                insertDirection != FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Bottom)
                ? offset : -offset;
        }
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    /// <summary>
    /// Base of everything measured in a view: the view's right, up and view directions, the six
    /// side items (Left/Right along the right direction, Bottom/Top along up, Down/Up along the
    /// view direction) and the projections onto the three measuring axes through the origin.
    /// The length axis runs along the right direction, the width axis along up and the height
    /// axis along the view direction; each axis is where two of the three planes meet.
    /// </summary>
    public abstract class MeasureBase<T>
    {
        protected readonly IEqualityComparer<XYZ> _pointEqualityComparer;
        protected readonly IEqualityComparer<XYZ> _parallelVectorEqualityComparer;
        protected readonly IComparer<XYZ> _lengthOrderComparer;
        protected readonly IComparer<XYZ> _widthOrderComparer;
        protected readonly IComparer<XYZ> _heightOrderComparer;
        protected readonly PointOnPlanesEqualityComparer _lengthPointOnPlanesEqualityComparer;
        protected readonly PointOnPlanesEqualityComparer _widthPointOnPlanesEqualityComparer;
        protected readonly PointOnPlanesEqualityComparer _heightPointOnPlanesEqualityComparer;

        protected MeasureBase(XYZ viewX, XYZ viewY)
        {
            RightDirection = viewX;
            UpDirection = viewY;
            ViewDirection = viewX.CrossProduct(viewY);

            _pointEqualityComparer = new PointEqualityComparer();
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer();
            _lengthOrderComparer = new PointOrderComparer(RightDirection);
            _widthOrderComparer = new PointOrderComparer(UpDirection);
            _heightOrderComparer = new PointOrderComparer(ViewDirection);

            // The length plane holds the right and view directions, the width plane the right and
            // up directions, the height plane the up and view directions.
            LengthPlane = PlaneUtils.NewPlane(UpDirection, XYZ.Zero);
            WidthPlane = PlaneUtils.NewPlane(ViewDirection, XYZ.Zero);
            HeightPlane = PlaneUtils.NewPlane(RightDirection, XYZ.Zero);

            _lengthPointOnPlanesEqualityComparer = new PointOnPlanesEqualityComparer(new[] { LengthPlane, WidthPlane });
            _widthPointOnPlanesEqualityComparer = new PointOnPlanesEqualityComparer(new[] { WidthPlane, HeightPlane });
            _heightPointOnPlanesEqualityComparer = new PointOnPlanesEqualityComparer(new[] { HeightPlane, LengthPlane });
        }

        public XYZ RightDirection { get; private set; }

        public XYZ UpDirection { get; private set; }

        public XYZ ViewDirection { get; private set; }

        public Plane LengthPlane { get; private set; }

        public Plane WidthPlane { get; private set; }

        public Plane HeightPlane { get; private set; }

        public T Left { get; protected set; }

        public T Right { get; protected set; }

        public T Top { get; protected set; }

        public T Bottom { get; protected set; }

        public T Up { get; protected set; }

        public T Down { get; protected set; }

        public abstract T GetFarestSide(XYZ direction);

        public abstract XYZ GetFarestPoint(XYZ direction);

        public abstract Reference GetFarestReference(XYZ direction, XYZ referenceDirection);

        public IEnumerable<T> GetSideElements()
        {
            yield return Left;
            yield return Right;
            yield return Top;
            yield return Bottom;
            yield return Up;
            yield return Down;
        }

        /// <summary>
        /// The point on the length axis (along the right direction) where the point projects.
        /// </summary>
        protected XYZ LengthProjection(XYZ point)
        {
            return _lengthPointOnPlanesEqualityComparer.GetProjected(point);
        }

        protected XYZ WidthProjection(XYZ point)
        {
            return _widthPointOnPlanesEqualityComparer.GetProjected(point);
        }

        protected XYZ HeightProjection(XYZ point)
        {
            return _heightPointOnPlanesEqualityComparer.GetProjected(point);
        }
    }
}

/*
 * Measures a single Revit element through its faces. The face geometry is wrapped in a
 * FaceSystemMeasure, which is either built from a face provider or passed in ready-made. The
 * element-level queries for farthest point, vertices and references all delegate to that face
 * system. Both constructors set FacesMeasure before calling the base Initialize. A single element
 * is its own only inner measurable and its own farthest side.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class ElementWithFaceMeasure : ElementMeasure
    {
        /// <summary>
        /// The provider is called with the instance to get its faces. The face system is built with
        /// viewX and the base's UpDirection, not with the viewY argument.
        /// </summary>
        public ElementWithFaceMeasure(Element instance, Func<Element, ICollection<FaceAndTransfom>> facesProvider, XYZ viewX, XYZ viewY)
            : base(instance, viewX, viewY)
        {
            var faces = facesProvider(instance);
            if (instance == null)
            {
                throw new ArgumentNullException("instance", "FamilyInstance cannot be null");
            }
            FacesMeasure = new FaceSystemMeasure(faces, viewX, UpDirection);
            Initialize();
        }

        /// <summary>
        /// Takes a face system that is already built, so no faces are read from the element here.
        /// </summary>
        public ElementWithFaceMeasure(Element instance, XYZ viewX, XYZ viewY, FaceSystemMeasure faceSystemMeasure)
            : base(instance, viewX, viewY)
        {
            FacesMeasure = faceSystemMeasure;
            Initialize();
        }

        public FaceMeasureBase FacesMeasure { get; private set; }

        public override IEnumerable<ElementMeasure> GetInnerMeasurables()
        {
            yield return this;
        }

        public override Curve GetLocationCurve()
        {
            return Element.GetLocationCurve();
        }

        public override ElementWithFaceMeasure GetFarestSide(XYZ direction)
        {
            return this;
        }

        public override XYZ GetFarestPoint(XYZ direction)
        {
            return FacesMeasure.GetFarestSide(direction);
        }

        /// <summary>
        /// Vertices are the keys of the face system's reference map, so only points that carry a
        /// reference are returned.
        /// </summary>
        public override IEnumerable<XYZ> GetAllVertexes()
        {
            return FacesMeasure.AllReferences.Keys;
        }

        public override IReadOnlyDictionary<XYZ, Reference> GetAllReferences()
        {
            return FacesMeasure.AllReferences;
        }

        /// <summary>
        /// With no dimension curve, every face vertex is a candidate; with a curve, only its two
        /// end points are, so exactly two points are yielded.
        /// </summary>
        protected IEnumerable<XYZ> GetDimensionVertexes(Line dimensionLine)
        {
            if (dimensionLine == null)
            {
                foreach (XYZ point in GetAllVertexes())
                {
                    yield return point;
                }
            }
            else
            {
                yield return dimensionLine.GetEndPoint(0);
                yield return dimensionLine.GetEndPoint(1);
            }
        }

        protected override IEnumerable<XYZ> GetHeightVertexes()
        {
            return GetDimensionVertexes(HeightCurve);
        }

        protected override IEnumerable<XYZ> GetLengthVertexes()
        {
            return GetDimensionVertexes(LengthCurve);
        }

        protected override IEnumerable<XYZ> GetWidthVertexes()
        {
            return GetDimensionVertexes(WidthCurve);
        }

        /// <summary>
        /// Draws the length, width and height curves, in that order, into the element's document
        /// through DrawUtils.
        /// </summary>
        public void DrawDimensionLines()
        {
            DrawUtils.DrawLine(Element.Document, LengthCurve);
            DrawUtils.DrawLine(Element.Document, WidthCurve);
            DrawUtils.DrawLine(Element.Document, HeightCurve);
        }

        public void DrawDimensionPoints()
        {
            DrawUtils.DrawPoint(Element.Document, FacesMeasure.Left);
        }
    }
}

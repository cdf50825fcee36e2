/*
 * Treats several element measures as one. The children are kept in a list that is exposed
 * read-only, and the composite answers farthest-side, farthest-point, vertex and reference queries
 * by scanning them. Length, width and height vertices are gathered from the end points of each
 * child's matching curve. Children may themselves be systems, and GetInnerMeasurables flattens
 * them down to single ElementMeasure leaves. The constructor rejects a null or empty input and
 * fills the list before it calls Initialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class ElementsSystemMeasure : ElementMeasureBase
    {
        /// <summary>
        /// Backing list for MeasureElements; Add appends to it and refreshes the read-only wrapper.
        /// </summary>
        private List<ElementMeasureBase> _measureElements;

        /// <summary>
        /// Select is lazy, so the emptiness check and AddRange each enumerate it: measureProvider
        /// runs once for the first element during the check, then again for every element when they
        /// are added.
        /// </summary>
        public ElementsSystemMeasure(IEnumerable<Element> elements, Func<Element, ElementWithFaceMeasure> measureProvider, XYZ viewX, XYZ viewY) :
            this(elements.Select(e => measureProvider(e)), viewX, viewY)
        {
        }

        public ElementsSystemMeasure(IEnumerable<ElementMeasureBase> measureElements, XYZ viewX, XYZ viewY) : base(viewX, viewY)
        {
            // A null or empty input throws ArgumentException, so a system always starts with at
            // least one child.
            if (measureElements == null || !measureElements.Any())
            {
                throw new ArgumentException("Count of elements must be greater than 0");
            }

            _measureElements = new List<ElementMeasureBase>();
            Add(measureElements);
            Initialize();
        }

        public ReadOnlyCollection<ElementMeasureBase> MeasureElements { get; private set; }

        /// <summary>
        /// Recurses through nested children, so a system of systems yields only the leaf
        /// ElementMeasure items, in child order.
        /// </summary>
        public override IEnumerable<ElementMeasure> GetInnerMeasurables()
        {
            foreach (ElementMeasureBase measureElement in MeasureElements)
            {
                foreach (ElementMeasure item in measureElement.GetInnerMeasurables())
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Public, so children can also be added after construction; MeasureElements is rewrapped
        /// each time.
        /// </summary>
        public void Add(IEnumerable<ElementMeasureBase> measurables)
        {
            _measureElements.AddRange(measurables);
            MeasureElements = _measureElements.AsReadOnly();
        }

        public void Add(ElementMeasureBase measurable)
        {
            Add(new[] { measurable });
        }

        public override Curve GetLocationCurve()
        {
            return LengthCurve;
        }

        /// <summary>
        /// Starts from Left and walks GetSideElements, projecting each element's farthest point in
        /// the direction onto an unbound line through the origin. A candidate replaces the current
        /// one only when the comparer orders its projection strictly after, so ties keep the
        /// earlier element. For example, with direction (1,0,0), if Left reaches x=2, A reaches x=5
        /// and B reaches x=5, the result is A.
        /// </summary>
        public override ElementWithFaceMeasure GetFarestSide(XYZ direction)
        {
            IComparer<XYZ> pointOrderComparer = new PointOrderComparer(direction);
            var directionLine = Line.CreateUnbound(XYZ.Zero, direction);
            ElementWithFaceMeasure resultElement = Left;

            XYZ resultPointOnElement = resultElement.GetFarestPoint(direction);
            XYZ resultPointOnDirLineProejct = directionLine.GetPointProjected(resultPointOnElement);

            foreach (var element in GetSideElements())
            {
                XYZ pointOnElement = element.GetFarestPoint(direction);
                XYZ pointOnDirLineProject = directionLine.GetPointProjected(pointOnElement);
                if (pointOrderComparer.Compare(pointOnDirLineProject, resultPointOnDirLineProejct) <= 0) continue;
                resultPointOnElement = pointOnElement;
                resultPointOnDirLineProejct = pointOnDirLineProject;
                resultElement = element;
            }

            return resultElement;
        }

        /// <summary>
        /// Runs the same scan as GetFarestSide but returns the winning point on the element, not
        /// its projection onto the direction line.
        /// </summary>
        public override XYZ GetFarestPoint(XYZ direction)
        {
            IComparer<XYZ> pointOrderComparer = new PointOrderComparer(direction);
            var directionLine = Line.CreateUnbound(XYZ.Zero, direction);
            XYZ resultPointOnElement = Left.GetFarestPoint(direction);
            XYZ resultPointOnDirLineProejct = directionLine.GetPointProjected(resultPointOnElement);

            foreach (var element in GetSideElements())
            {
                XYZ pointOnElement = element.GetFarestPoint(direction);
                XYZ pointOnDirLineProject = directionLine.GetPointProjected(pointOnElement);
                if (pointOrderComparer.Compare(pointOnDirLineProject, resultPointOnDirLineProejct) <= 0) continue;
                resultPointOnElement = pointOnElement;
                resultPointOnDirLineProejct = pointOnDirLineProject;
            }

            return resultPointOnElement;
        }

        public override IEnumerable<XYZ> GetAllVertexes()
        {
            // Count * 8 is only the initial capacity, and the list grows if the children return
            // more vertices. Duplicates across children are kept.
            var vertexes = new List<XYZ>(MeasureElements.Count * 8);
            foreach (var measureElement in MeasureElements)
            {
                vertexes.AddRange(measureElement.GetAllVertexes());
            }
            return vertexes;
        }

        public override IReadOnlyDictionary<XYZ, Reference> GetAllReferences()
        {
            // When two children report a reference at the same key, the first child's reference is
            // kept and the later ones are dropped.
            var references = new Dictionary<XYZ, Reference>();
            foreach (var measureElement in MeasureElements)
            {
                foreach (var reference in measureElement.GetAllReferences())
                {
                    if (!references.ContainsKey(reference.Key))
                    {
                        references.Add(reference.Key, reference.Value);
                    }
                }
            }
            return references;
        }

        public override Measurement GetOpeningMeasurements()
        {
            // A system never supplies opening measurements; callers receive null.
            return null;
        }

        /// <summary>
        /// Each child contributes the ends of its HeightCurve; the two methods below follow the
        /// same pattern with LengthCurve and WidthCurve.
        /// </summary>
        protected override IEnumerable<XYZ> GetHeightVertexes()
        {
            foreach (IMeasurable measurable in MeasureElements)
            {
                foreach (XYZ point in measurable.HeightCurve.GetEnds())
                {
                    yield return point;
                }
            }
        }

        protected override IEnumerable<XYZ> GetLengthVertexes()
        {
            foreach (IMeasurable measurable in MeasureElements)
            {
                foreach (XYZ point in measurable.LengthCurve.GetEnds())
                {
                    yield return point;
                }
            }
        }

        protected override IEnumerable<XYZ> GetWidthVertexes()
        {
            foreach (IMeasurable measurable in MeasureElements)
            {
                foreach (XYZ point in measurable.WidthCurve.GetEnds())
                {
                    yield return point;
                }
            }
        }
    }
}

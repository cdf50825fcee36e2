/*
 * Measures a single face: it lists the face's edges, pairs each with the face transform, and turns
 * every edge into points placed by that transform together with the Revit references a dimension
 * can attach to. Length and height measurements both draw on this one reference list. The
 * horizontal length measurement spans the base class's Left and Right points. Subclasses override
 * GetEdgesWithTransform to supply other edges while reusing the point extraction. The constructor
 * rejects a null face or transform and then runs Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class FaceMeasure : FaceMeasureBase
    {
        public Face Face { get; set; }

        public Transform FaceTransform { get; private set; }

        public FaceMeasure(Face face, Transform transform, XYZ xView, XYZ yView)
            : base(xView, yView)
        {
            // Both checks run before Initialize, so Initialize never sees a null face or
            // transform.
            if (face == null)
            {
                throw new ArgumentNullException("face", "face cannot be null");
            }
            if (transform == null)
            {
                throw new ArgumentNullException("transform", "transform cannot be null");
            }
            Face = face;
            FaceTransform = transform;
            Initialize();
        }

        public override Measurement GetLengthMeasurement()
        {
            // The measurement runs along RightDirection and is given the reversed ViewDirection.
            var measure = new Measurement(RightDirection, -ViewDirection);
            // One point each for Left and Right, with references from the base class's
            // GetPointReference.
            measure.Add(Left, GetPointReference(Left));
            measure.Add(Right, GetPointReference(Right));
            return measure;
        }

        public override IEnumerable<Measurement> GetJoinedLengthMeasurement(IMeasureJoinRule joinRule)
        {
            // joinRule is not consulted: one face always yields exactly one measurement.
            yield return GetLengthMeasurement();
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetLengthPointReferences()
        {
            // Length and height share the same full list of references from every edge.
            return GetAllReferences();
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetHeightPointReferences()
        {
            return GetAllReferences();
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetAllReferences()
        {
            // Edges come from the overridable GetEdgesWithTransform, so a subclass that supplies
            // other edges changes every reference list here.
            foreach (var edgeWithTransform in GetEdgesWithTransform())
            {
                // Points without a reference are dropped, since a dimension cannot attach to them.
                var references = GetPointReferences(edgeWithTransform.Edge)
                    .Where(t => t.Item2 != null).ToList();

                foreach (var reference in references)
                {
                    yield return reference;
                }
            }
        }

        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        {
            return FaceUtils.GetEdges(Face).Select(e => new EdgeWithTransform(e, FaceTransform));
        }

        protected IEnumerable<Tuple<XYZ, Reference>> GetPointReferences(EdgeOrVirtualEdge edge)
        {
            // A planar edge yields its start and end; an edge of a curved face also yields its
            // midpoint. For example, a rectangular planar face with four edges gives eight tuples
            // before filtering, and each corner appears twice.
            Curve curve = edge.AsCurve();
            bool isPlanarFace = Face is PlanarFace;

            yield return GetEndPointReference(edge, curve, 0);
            
            if (!isPlanarFace)
            {
                yield return GetMidPointReference(edge, curve, 0.5);
            }

            yield return GetEndPointReference(edge, curve, 1);
        }

        /// <summary>
        /// Index 0 is the curve's start and 1 its end; the point is always placed with
        /// FaceTransform, whatever transform the EdgeWithTransform carries.
        /// </summary>
        protected Tuple<XYZ, Reference> GetEndPointReference(EdgeOrVirtualEdge edge, Curve curve, int index)
        {
            Reference endPointReference = edge.GetEndPointReference(index);
            return new Tuple<XYZ, Reference>(FaceTransform.OfPoint(curve.GetEndPoint(index)), endPointReference);
        }

        protected Tuple<XYZ, Reference> GetMidPointReference(EdgeOrVirtualEdge edge, Curve curve, double parameter)
        {
            // An edge has end-point references only at its two ends, so the midpoint takes the
            // reference of the whole edge.
            Reference endPointReference = edge.Reference;
            // With normalized set to true, 0.5 is halfway through the curve's parameter range.
            return new Tuple<XYZ, Reference>(FaceTransform.OfPoint(curve.Evaluate(parameter, true)), endPointReference);
        }
    }
}

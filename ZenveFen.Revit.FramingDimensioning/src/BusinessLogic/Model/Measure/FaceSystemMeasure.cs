/*
 * Combines the face measures of one element into a single face measure. Each input face becomes a
 * FaceMeasure, or a RebarFaceMeasure when its element is a Rebar. The composite's edges and
 * point-reference maps are the concatenation of those of its faces. The plain length measurement
 * takes each face's left and right points, while the joined variant orders the faces along the
 * right direction and merges measurements whose ends meet. Both constructors set FaceMeasures and
 * the equality comparer before calling Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class FaceSystemMeasure : FaceMeasureBase
    {
        private readonly IEqualityComparer<FaceMeasureBase> _faceMeasureEqualityComparer;
        public List<FaceMeasure> FaceMeasures { get; private set; }

        public FaceSystemMeasure(IEnumerable<FaceAndTransfom> faces, XYZ viewX, XYZ viewY)
            : base(viewX, viewY)
        {
            // ToList builds all face measures once, and a missing transform falls back to
            // identity. Rebar faces need a view, which is taken from the active view of a
            // UIDocument over the element's document.
            FaceMeasures = faces.Select(f =>
                f.Element is Rebar 
                    ? new RebarFaceMeasure((f.Element as Rebar), new UIDocument(f.Element.Document).ActiveView, f.Face, f.T ?? Transform.Identity, viewX, viewY)
                    : new FaceMeasure(f.Face, f.T ?? Transform.Identity, viewX, viewY)).ToList();

            _faceMeasureEqualityComparer = new FaceMeasureEqualityComparer();
            Initialize();
        }

        public FaceSystemMeasure(List<FaceMeasure> faceMeasures, XYZ viewX, XYZ viewY)
            : base(viewX, viewY)
        {
            FaceMeasures = faceMeasures;
            _faceMeasureEqualityComparer = new FaceMeasureEqualityComparer();
            Initialize();
        }

        public override Measurement GetLengthMeasurement()
        {
            return GetLengthMeasurement(FaceMeasures);
        }

        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        {
            foreach (FaceMeasureBase faceMeasure in FaceMeasures)
            {
                foreach (EdgeWithTransform edge in faceMeasure.GetEdgesWithTransform())
                {
                    yield return edge;
                }
            }
        }

        public override IEnumerable<Measurement> GetJoinedLengthMeasurement(IMeasureJoinRule joinRule)
        {
            // Faces are grouped by their left point as projected by the length-plane comparer. The
            // sorted dictionary keeps the groups ordered along RightDirection, and faces that
            // share a key keep their input order.
            var sameLevel = new SortedDictionary<XYZ, List<Measurement>>(new PointOrderComparer(RightDirection));
            foreach (var faceMeasure in FaceMeasures)
            {
                var pointOnPlane = _lengthPointOnPlanesEqualityComparer.GetProjected(faceMeasure.Left);
                if (!sameLevel.ContainsKey(pointOnPlane))
                {
                    sameLevel[pointOnPlane] = new List<Measurement>();
                }
                sameLevel[pointOnPlane].Add(faceMeasure.GetLengthMeasurement());
            }

            // This sequence is lazy and is enumerated twice below, by FirstOrDefault and by
            // Skip(1); both see the same order because the dictionary is not changed in between.
            var measuresOrdered = sameLevel.SelectMany(ms => ms.Value.Select(m => m));

            Measurement measurement = measuresOrdered.FirstOrDefault();
            var result = new List<Measurement>();
            // Folds neighbours: when the current measurement's last point matches the next one's
            // first point, joinRule merges them; otherwise the current one is emitted and the next
            // one becomes current. For example, A ending where B starts, followed by C starting
            // elsewhere, gives [Join(A,B), C].
            foreach (var next in measuresOrdered.Skip(1))
            {
                if(_lengthPointOnPlanesEqualityComparer.Equals(measurement.LastMeasure, next.FirstMeasure))
                {
                    measurement = joinRule.Join(measurement, next);
                }
                else
                {
                    result.Add(measurement);
                    measurement = next;
                }
            }

            // Null only when there are no faces, in which case the result is empty.
            if (measurement != null)
            {
                result.Add(measurement);
            }

            return result;
        }

        /// <summary>
        /// Flattens each face's length references into tuples; a point shared by several faces
        /// appears once per face.
        /// </summary>
        protected override IEnumerable<Tuple<XYZ, Reference>> GetLengthPointReferences()
        {
            foreach (var faceMeasure in FaceMeasures)
            {
                foreach (var lengthref in faceMeasure.LengthPointReferences)
                {
                    yield return new Tuple<XYZ, Reference>(lengthref.Key, lengthref.Value);
                }
            }
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetHeightPointReferences()
        {
            foreach (var faceMeasure in FaceMeasures)
            {
                foreach (var heightref in faceMeasure.HeightPointReferences)
                {
                    yield return new Tuple<XYZ, Reference>(heightref.Key, heightref.Value);
                }
            }
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetAllReferences()
        {
            foreach (var faceMeasure in FaceMeasures)
            {
                foreach (var allref in faceMeasure.AllReferences)
                {
                    yield return new Tuple<XYZ, Reference>(allref.Key, allref.Value);
                }
            }
        }

        private void UpdateTotalCountsDictionary<T>(Dictionary<T, int> totals, T value)
        {
            if (totals.ContainsKey(value))
            {
                totals[value]++;
                return;
            }

            totals.Add(value, 1);
        }
        protected Measurement GetLengthMeasurement(IEnumerable<FaceMeasureBase> faceMeasures)
        {
            // Adds two points per face, its Left and Right, each with a reference looked up in
            // _lengthPointReferences. The measurement runs along RightDirection, with
            // -ViewDirection as its second vector.
            var result = new Measurement(RightDirection, -ViewDirection);
            foreach (var faceMeasure in faceMeasures)
            {
                result.Add(faceMeasure.Left, faceMeasure.GetReference(_lengthPointReferences, faceMeasure.Left));
                result.Add(faceMeasure.Right, faceMeasure.GetReference(_lengthPointReferences, faceMeasure.Right));
            }

            return result;
        }


    }
}

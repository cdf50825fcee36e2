using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A face of an element that cuts are looked for on: the face, the transform that places it,
    /// its placed normal, and a GUID that tells it apart from the other parsed faces.
    /// </summary>
    public class FaceInfo
    {
        public FaceInfo(PlanarFace face, Transform transform)
        {
            F = face;
            T = transform;
            N = transform.OfVector(face.FaceNormal).Normalize();
        }

        /// <summary>A face given part by part: its element, face, transform and normal.</summary>
        public FaceInfo()
        {
        }

        public string GUID { get; } = Guid.NewGuid().ToString();

        /// <summary>The element the face belongs to, when it was given.</summary>
        public Element E { get; set; }

        public PlanarFace F { get; set; }

        public Transform T { get; set; }

        public XYZ N { get; set; }

        /// <summary>The edges of all the face's loops, as the face holds them (not placed).</summary>
        public EdgeArray EdgesAll
        {
            get
            {
                var edges = new EdgeArray();
                foreach (EdgeArray loop in F.EdgeLoops)
                {
                    foreach (Edge edge in loop)
                    {
                        edges.Append(edge);
                    }
                }
                return edges;
            }
        }

        /// <summary>The edges of all the face's loops as curves placed by the transform.</summary>
        public List<Curve> EdgesAllAsCurves => EdgesAll.Cast<Edge>().Select(e => e.AsCurve().CreateTransformed(T)).ToList();

        /// <summary>
        /// The faces with their transforms; an empty list for null.
        /// </summary>
        public static List<FaceAndTransfom> ConvertToFaceAndTransfoms(List<FaceInfo> faces)
        {
            return faces?.Select(fi => new FaceAndTransfom(fi.F, fi.T)).ToList() ?? new List<FaceAndTransfom>();
        }
    }
}

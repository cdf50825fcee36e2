using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using SerializableXYZ = ZenveFen.Revit.Extentions.Serialization.XYZ;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Finds where a layer's profile (cut by the frame's plane) meets a sloped face of its host:
    /// for each top and bottom curve of the profile that lies on such a face, the angle between
    /// the face and the frame's plane and the face's normal.
    /// </summary>
    public class ReintersectOnLayerByPlane
    {
        private const string AngleSetting = "ThisProfileCurveJoinsToSlopedFaceAtAngle";
        private const string NormalSetting = "ThisProfileCurveJoinsToSlopedFaceWithNormal";

        private const double Tolerance = 1e-6;

        /// <summary>
        /// The profile's top and bottom curves that lie on a planar face of the host which is
        /// neither parallel nor square to the frame's plane, each with that face's angle and normal.
        /// </summary>
        public ProfileEdgeCurvesWithSlopedFaceInfo SetProfileModelEdgeSlopes(Element host, Plane framePlane, ProfileCurveModel profileCurveModel)
        {
            var result = new ProfileEdgeCurvesWithSlopedFaceInfo();
            if (host == null || framePlane == null || profileCurveModel == null)
            {
                return result;
            }

            var faces = GetPlanarFaces(host);
            var edges = new List<Curve>();
            edges.AddRange(profileCurveModel.TopCurves ?? new List<Curve>());
            edges.AddRange(profileCurveModel.BottomCurves ?? new List<Curve>());
            foreach (var curve in edges.Where(x => x != null))
            {
                foreach (var face in faces)
                {
                    var normal = face.FaceNormal;
                    double cos = Math.Abs(normal.DotProduct(framePlane.Normal.Normalize()));
                    if (cos > 1 - Tolerance || cos < Tolerance)
                    {
                        continue;
                    }

                    if (!IsOnFacePlane(curve.GetEndPoint(0), face) || !IsOnFacePlane(curve.GetEndPoint(1), face))
                    {
                        continue;
                    }

                    var info = new ProfileEdgeCurveWithSlopedFaceInfo(curve);
                    info.SetSetting(AngleSetting, Math.Acos(cos));
                    info.SetSetting(NormalSetting, new SerializableXYZ(normal));
                    result.Items.Add(info);
                    break;
                }
            }

            return result;
        }

        private static bool IsOnFacePlane(XYZ point, PlanarFace face)
        {
            return Math.Abs((point - face.Origin).DotProduct(face.FaceNormal)) < Tolerance;
        }

        private static List<PlanarFace> GetPlanarFaces(Element host)
        {
            var faces = new List<PlanarFace>();
            var geometry = host.get_Geometry(new Options());
            if (geometry == null)
            {
                return faces;
            }

            foreach (var solid in geometry.OfType<Solid>())
            {
                faces.AddRange(solid.Faces.OfType<PlanarFace>());
            }

            return faces;
        }

        /// <summary>The profile curves that meet a sloped face, found by their curve.</summary>
        public class ProfileEdgeCurvesWithSlopedFaceInfo
        {
            public List<ProfileEdgeCurveWithSlopedFaceInfo> Items { get; } = new List<ProfileEdgeCurveWithSlopedFaceInfo>();

            /// <summary>The item of the same curve, either way round; null when there is none.</summary>
            public ProfileEdgeCurveWithSlopedFaceInfo FindByCurve(Curve curve)
            {
                return curve == null ? null : Items.FirstOrDefault(x => x.Curve.IsCurvesEqualAnyDirection(curve));
            }
        }

        /// <summary>A profile curve with the named values found for it.</summary>
        public class ProfileEdgeCurveWithSlopedFaceInfo
        {
            private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

            public ProfileEdgeCurveWithSlopedFaceInfo(Curve curve)
            {
                Curve = curve;
            }

            public Curve Curve { get; }

            public void SetSetting<T>(string key, T value)
            {
                _settings[key] = value;
            }

            /// <summary>False when the key is missing or holds something other than a T.</summary>
            public bool GetSetting<T>(string key, out T value)
            {
                value = default(T);
                if (_settings.TryGetValue(key, out object stored) && stored is T typed)
                {
                    value = typed;
                    return true;
                }

                return false;
            }
        }
    }
}

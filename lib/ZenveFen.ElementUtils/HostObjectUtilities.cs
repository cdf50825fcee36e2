using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class HostObjectUtilities
    {
        /// <summary>
        /// Whether a host's bottom face may give its frame vectors; the tool settings set it.
        /// </summary>
        public static bool Is_BottomFaceAllowedInVectorCalculations;

        /// <summary>
        /// The direction a wall's exterior faces; null for a host that is not a wall.
        /// </summary>
        public static XYZ GetHostObjectNormal(this HostObject host)
        {
            return (host as Wall)?.Orientation;
        }

        /// <summary>
        /// The direction a host rises: up for a wall; for a floor or roof, up the slope of its
        /// largest top face (of its bottom faces too, where bottom faces are allowed), along Y
        /// when that face lies flat.
        /// </summary>
        public static XYZ GetHostObjectBottomToTopVector(this HostObject host)
        {
            if (host is Wall)
            {
                return XYZ.BasisZ;
            }
            PlanarFace face = host.get_Geometry(new Options()).OfType<Solid>()
                .SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => f.FaceNormal.Z > 1e-9 || (Is_BottomFaceAllowedInVectorCalculations && f.FaceNormal.Z < -1e-9))
                .OrderByDescending(f => f.Area)
                .FirstOrDefault();
            XYZ normal = face == null ? XYZ.BasisZ : (face.FaceNormal.Z < 0 ? face.FaceNormal.Negate() : face.FaceNormal);
            XYZ uphill = XYZ.BasisZ.Subtract(normal.Multiply(normal.Z));
            return uphill.GetLength() < 1e-9 ? XYZ.BasisY : uphill.Normalize();
        }

        /// <summary>
        /// The direction a wall's frame runs from its start to its end: left to right as the wall is
        /// seen from its exterior (up × its exterior's normal, at its curve's middle), as a floor's
        /// frame runs left to right seen from its top; against its location curve unless the wall
        /// is flipped. Null for a host that is not a wall.
        /// </summary>
        public static XYZ GetHostObjectStartToEndDirectionFraming(this HostObject host)
        {
            XYZ normal = host.GetHostObjectNormal();
            return normal == null ? null : XYZ.BasisZ.CrossProduct(normal).Normalize();
        }

        /// <summary>
        /// The direction a wall's exterior faces at the point of its location curve nearest the
        /// given one (on an arc wall it turns along the arc); null for a host that is not a wall.
        /// </summary>
        public static XYZ GetHostObjectNormalAtPoint(this HostObject host, XYZ point)
        {
            Wall wall = host as Wall;
            Curve curve = (wall?.Location as LocationCurve)?.Curve;
            if (curve == null || point == null)
            {
                return null;
            }
            XYZ tangent = curve.ComputeDerivatives(curve.Project(point).Parameter, false).BasisX.Normalize();
            XYZ normal = XYZ.BasisZ.CrossProduct(tangent).Normalize();
            return wall.Flipped ? normal.Negate() : normal;
        }

        /// <summary>
        /// True for a wall of a curtain wall type.
        /// </summary>
        public static bool IsCurtainWall(this HostObject host)
        {
            return (host as Wall)?.WallType?.Kind == WallKind.Curtain;
        }

        /// <summary>
        /// True when the host carries load: a wall or floor whose Structural flag is set. Roofs
        /// and hosts without the flag are not bearing.
        /// </summary>
        public static bool IsBearing(this HostObject host)
        {
            var flag = host?.get_Parameter(host is Wall ? BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT : BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL);
            return flag != null && flag.AsInteger() == 1;
        }

        /// <summary>
        /// The thickness of the host: a wall's width, else the width of its type's layers; 0 when
        /// it has none.
        /// </summary>
        public static double GetThickness(this HostObject host)
        {
            if (host is Wall wall)
            {
                return wall.Width;
            }
            return host.GetHostObjectType()?.GetCompoundStructure()?.GetWidth() ?? 0;
        }

        /// <summary>
        /// The type (wall, floor or roof type) of the host; null when it has none.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(this HostObject host)
        {
            return host?.Document?.GetElement(host.GetTypeId()) as HostObjAttributes;
        }

        /// <summary>
        /// The categories that host objects of the given classes stand in: walls, floors,
        /// ceilings and roofs, each once.
        /// </summary>
        public static List<BuiltInCategory> GetBuiltInCategoriesFromHostObjectType(List<Type> hostObjectTypes)
        {
            var map = new List<Tuple<Type, BuiltInCategory>>
            {
                Tuple.Create(typeof(Wall), BuiltInCategory.OST_Walls),
                Tuple.Create(typeof(Floor), BuiltInCategory.OST_Floors),
                Tuple.Create(typeof(Ceiling), BuiltInCategory.OST_Ceilings),
                Tuple.Create(typeof(RoofBase), BuiltInCategory.OST_Roofs),
            };
            return map.Where(m => hostObjectTypes != null && hostObjectTypes.Any(t => m.Item1.IsAssignableFrom(t) || t.IsAssignableFrom(m.Item1)))
                .Select(m => m.Item2)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Where the host starts: a wall's location line's start, else the low corner of the
        /// host's box.
        /// </summary>
        public static XYZ GetHostObjectOrigin(this HostObject host)
        {
            var curve = (host?.Location as LocationCurve)?.Curve;
            if (curve != null)
            {
                return curve.GetEndPoint(0);
            }
            return host?.get_BoundingBox(null)?.Min;
        }

        /// <summary>
        /// The plane the host lies in: a wall's plane through its location line, facing its
        /// exterior; level through the host's origin for a floor or roof.
        /// </summary>
        public static Plane GetHostObjectPlane(this HostObject host)
        {
            var origin = host.GetHostObjectOrigin();
            if (origin == null)
            {
                return null;
            }
            var normal = host.GetHostObjectNormal() ?? XYZ.BasisZ;
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// The cylindrical face through the arc, standing square to the arc's plane: the curved
        /// side of a thin extrusion of the arc closed by its chord.
        /// </summary>
        public static CylindricalFace GetCylindricalFaceOnArc(Arc arc)
        {
            var loop = CurveLoop.Create(new List<Curve> { arc, Line.CreateBound(arc.GetEndPoint(1), arc.GetEndPoint(0)) });
            var solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, arc.Normal, 1);
            return solid.Faces.OfType<CylindricalFace>().FirstOrDefault();
        }

        /// <summary>
        /// Up the slope of a roof or floor, in the plane of its top face; Y for a level one.
        /// </summary>
        public static XYZ GetHostObjectBottomToTopVector(this Element host)
        {
            XYZ normal = GetTopFaceNormal(host);
            XYZ upSlope = XYZ.BasisZ - normal * XYZ.BasisZ.DotProduct(normal);
            return upSlope.GetLength() < 1e-9 ? XYZ.BasisY : upSlope.Normalize();
        }

        /// <summary>
        /// Across the slope of a roof or floor, level in the plane of its top face; X for a level one.
        /// </summary>
        public static XYZ GetHostObjectStartToEndDirection(this Element host)
        {
            return GetHostObjectBottomToTopVector(host).CrossProduct(GetTopFaceNormal(host)).Normalize();
        }

        private static XYZ GetTopFaceNormal(Element host)
        {
            PlanarFace top = ZenveFen.Geometry.FaceUtils.GetFacesAll(host).OfType<PlanarFace>()
                .OrderByDescending(f => f.FaceNormal.Z).FirstOrDefault();
            return top == null || top.FaceNormal.Z <= 0 ? XYZ.BasisZ : top.FaceNormal.Normalize();
        }
    }
}

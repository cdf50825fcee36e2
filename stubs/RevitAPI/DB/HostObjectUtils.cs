// Stand-in for Autodesk.Revit.DB.HostObjectUtils (Revit API): the major faces of a host object.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        /// <summary>
        /// References to a wall's side faces: those facing out along its orientation for the exterior
        /// shell, against it for the interior one. Hosts that are not walls have no sides here.
        /// </summary>
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType side)
        {
            var wall = hostObject as Wall;
            if (wall == null)
            {
                return new List<Reference>();
            }

            XYZ outward = side == ShellLayerType.Exterior ? wall.Orientation : wall.Orientation.Negate();
            return hostObject.get_Geometry(new Options { ComputeReferences = true })
                .OfType<Solid>()
                .SelectMany(s => s.Faces.Cast<Face>())
                .Where(f => f.ComputeNormal(new UV(0.5, 0.5)).IsAlmostEqualTo(outward))
                .Select(f => f.Reference ?? new Reference(hostObject.Id, ElementReferenceType.REFERENCE_TYPE_SURFACE, f))
                .ToList();
        }

        /// <summary>References to the faces of a floor's or roof's geometry that face upwards.</summary>
        public static IList<Reference> GetTopFaces(HostObject hostObject) =>
            hostObject.get_Geometry(new Options { ComputeReferences = true })
                .OfType<Solid>()
                .SelectMany(s => s.Faces.Cast<Face>())
                .Where(f => f.ComputeNormal(new UV(0.5, 0.5)).Z > 1e-9)
                .Select(f => f.Reference ?? new Reference(hostObject.Id, ElementReferenceType.REFERENCE_TYPE_SURFACE, f))
                .ToList();
    }
}

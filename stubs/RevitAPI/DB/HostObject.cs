// Stand-in for Autodesk.Revit.DB.HostObject (Revit API): an element that hosts others, as walls do.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        /// <summary>
        /// The ids of the family instances (doors, windows, openings) that the host hosts; the
        /// stand-in's instances are all inserts, so the kinds asked for are not told apart.
        /// </summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts) =>
            new FilteredElementCollector(Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(i => i.Host != null && i.Host.Id == Id)
                .Select(i => i.Id)
                .ToList();

        /// <summary>
        /// The elements that made the geometry object: the stand-in's geometry is the host's own
        /// (no insert cuts it), so the host for any object, none for null.
        /// </summary>
        public ICollection<ElementId> GetGeneratingElementIds(GeometryObject geometryObject) =>
            geometryObject == null ? new List<ElementId>() : new List<ElementId> { Id };

        /// <summary>
        /// Stand-in: the solid of a floor or roof: its top's loops swept down, square to their plane,
        /// by its type's thickness; none without layers.
        /// </summary>
        protected GeometryElement Slab(IList<CurveLoop> top)
        {
            double thickness = (Document?.GetElement(GetTypeId()) as HostObjAttributes)?.GetCompoundStructure()?.GetWidth() ?? 0;
            if (thickness <= 0) return new GeometryElement(new GeometryObject[0]);
            List<XYZ> points = top[0].SelectMany(c => c.Tessellate()).ToList();
            XYZ up = points.Select(p => (points[1] - points[0]).CrossProduct(p - points[0])).First(n => n.GetLength() > 1e-9).Normalize();
            if (up.Z < 0) up = up.Negate();
            return new GeometryElement(new GeometryObject[] { GeometryCreationUtilities.CreateExtrusionGeometry(top, up.Negate(), thickness) });
        }
    }
}

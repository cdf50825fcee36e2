// Stand-in for Autodesk.Revit.DB.RoofBase (Revit API): a roof; its geometry is a slab under the loops of its
// top, which may slope, as thick as its type's layers.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
        /// <summary>Stand-in: the loops of the roof's top, in one plane.</summary>
        public IList<CurveLoop> Profile { get; set; }

        public override GeometryElement get_Geometry(Options options) => Profile == null ? base.get_Geometry(options) : Slab(Profile);
    }
}

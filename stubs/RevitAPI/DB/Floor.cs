// Stand-in for Autodesk.Revit.DB.Floor (Revit API): a floor, a host object with layers that the framing frames;
// its geometry is a slab under the profile it was made from, as thick as its type's layers.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
        /// <summary>Stand-in: the loops of the floor's top, as Floor.Create takes them.</summary>
        public IList<CurveLoop> Profile { get; set; }

        public override GeometryElement get_Geometry(Options options) => Profile == null ? base.get_Geometry(options) : Slab(Profile);
    }
}

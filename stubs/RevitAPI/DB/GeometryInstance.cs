// Stand-in for Autodesk.Revit.DB.GeometryInstance (Revit API): a family's geometry placed by the
// instance's transform.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _symbolGeometry;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            _symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        /// <summary>The family's geometry, in the family's coordinates.</summary>
        public GeometryElement GetSymbolGeometry() => _symbolGeometry;

        /// <summary>The family's geometry moved into the project by the instance's transform.</summary>
        public GeometryElement GetInstanceGeometry() =>
            new GeometryElement(_symbolGeometry.OfType<Solid>().Select(s => (GeometryObject)s.CreateTransformed(Transform)));
    }
}

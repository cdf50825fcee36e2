// Stand-in for Autodesk.Revit.DB.GeometryElement (Revit API): the geometry objects of an element.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = new List<GeometryObject>(objects);
        }

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

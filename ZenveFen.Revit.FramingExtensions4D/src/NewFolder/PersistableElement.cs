/*
 * Copies a Revit element's unique id, integer id and name into plain settable properties, so these
 * values can be held apart from the element itself.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
namespace ZenveFen.Revit.FramingExtensions4D.NewFolder
{
    public class PersistableElement
    {
        private string _uid ;
        private int    _id;
        private string _name;

        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public PersistableElement() { }
        public PersistableElement(Element el)
        {
            // A null element leaves every field at its default: both strings null and Id 0, the
            // same as the parameterless constructor.
            if (el != null)
            {
                Uid = el.UniqueId;
                Id = el.Id.IntegerValue;
                Name = el.Name;
            }
        }
    }
}

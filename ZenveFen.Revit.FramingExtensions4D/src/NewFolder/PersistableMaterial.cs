using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.NewFolder
{
    /// <summary>
    /// A material of the project as a configuration keeps it: its unique id, id and name.
    /// </summary>
    public class PersistableMaterial : PersistableElement
    {
        public PersistableMaterial() { }

        public PersistableMaterial(Material material) : base(material) { }
    }
}

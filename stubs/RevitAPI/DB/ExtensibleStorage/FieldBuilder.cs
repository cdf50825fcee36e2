// Stand-in for Autodesk.Revit.DB.ExtensibleStorage.FieldBuilder (Revit API).
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder
    {
        private readonly Field _field;

        internal FieldBuilder(Field field)
        {
            _field = field;
        }

        public FieldBuilder SetDocumentation(string documentation)
        {
            _field.Documentation = documentation;
            return this;
        }
    }
}

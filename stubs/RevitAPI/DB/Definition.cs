// Stand-in for Autodesk.Revit.DB.Definition (Revit API): a parameter's name.
namespace Autodesk.Revit.DB
{
    public class Definition
    {
        public Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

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

        /// <summary>Stand-in: the group the parameter is shown in, as the host set it.</summary>
        public BuiltInParameterGroup ParameterGroup { get; set; } = BuiltInParameterGroup.INVALID;
    }
}

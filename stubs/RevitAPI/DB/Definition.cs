// Stand-in for Autodesk.Revit.DB.Definition (Revit API): a parameter's name and group.
namespace Autodesk.Revit.DB
{
    public class Definition
    {
        public Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>Stand-in: the group the parameter is shown in; INVALID unless the host set one.</summary>
        public BuiltInParameterGroup ParameterGroup { get; set; } = BuiltInParameterGroup.INVALID;

        /// <summary>Stand-in: the data type of the parameter; Invalid unless the host set one.</summary>
        public ParameterType ParameterType { get; set; } = ParameterType.Invalid;
    }
}

// Stand-in for Autodesk.Revit.DB.Definition (Revit API): the name and group of a parameter.
namespace Autodesk.Revit.DB
{
    public abstract class Definition
    {
        protected Definition(string name, BuiltInParameterGroup parameterGroup)
        {
            Name = name;
            ParameterGroup = parameterGroup;
        }

        public string Name { get; }
        public BuiltInParameterGroup ParameterGroup { get; }
    }
}

// Stand-in for Autodesk.Revit.DB.InternalDefinition (Revit API): the definition of a parameter of an element.
namespace Autodesk.Revit.DB
{
    public class InternalDefinition : Definition
    {
        /// <summary>
        /// Stand-in: a definition; a project or shared parameter has the built-in id INVALID.
        /// </summary>
        public InternalDefinition(string name, BuiltInParameterGroup parameterGroup = BuiltInParameterGroup.INVALID,
            BuiltInParameter builtInParameter = BuiltInParameter.INVALID)
            : base(name, parameterGroup)
        {
            BuiltInParameter = builtInParameter;
        }

        public BuiltInParameter BuiltInParameter { get; }
    }
}

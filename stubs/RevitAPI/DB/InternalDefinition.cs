// Stand-in for Autodesk.Revit.DB.InternalDefinition (Revit API): a parameter's definition as the
// document holds it; Id is that of the parameter's element (a SharedParameterElement for a shared one).
namespace Autodesk.Revit.DB
{
    public class InternalDefinition : Definition
    {
        /// <summary>Stand-in: the definition of the parameter whose element has that id.</summary>
        public InternalDefinition(string name, ElementId id) : base(name)
        {
            Id = id;
        }

        public ElementId Id { get; }

        /// <summary>Whether the parameter is shown to the user.</summary>
        public bool Visible { get; set; } = true;
    }
}

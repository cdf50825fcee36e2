// Stand-in for Autodesk.Revit.DB.ProjectInfo (Revit API): the project information element of a document.
namespace Autodesk.Revit.DB
{
    public class ProjectInfo : Element
    {
        public string Number { get; set; } = string.Empty;
    }
}

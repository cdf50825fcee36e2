// Stand-in for Autodesk.Revit.DB.Settings (Revit API): the settings of a document; here its categories.
namespace Autodesk.Revit.DB
{
    public class Settings
    {
        internal Settings(Document document)
        {
            Categories = new Categories(document);
        }

        public Categories Categories { get; }
    }
}

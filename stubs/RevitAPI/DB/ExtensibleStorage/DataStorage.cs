// Stand-in for Autodesk.Revit.DB.ExtensibleStorage.DataStorage (Revit API): an element that only holds
// extensible storage data.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class DataStorage : Element
    {
        public static DataStorage Create(Document document)
        {
            document.EnsureModifiable();
            var storage = new DataStorage();
            document.AddElement(storage);
            return storage;
        }
    }
}

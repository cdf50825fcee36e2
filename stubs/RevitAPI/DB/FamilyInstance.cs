// Stand-in for Autodesk.Revit.DB.FamilyInstance (Revit API): an instance of a family type, placed in the model.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        /// <summary>The family type of the instance: the element of its type id.</summary>
        public FamilySymbol Symbol => Document?.GetElement(GetTypeId()) as FamilySymbol;

        /// <summary>Stand-in: the element that hosts the instance; null unless the host set one.</summary>
        public Element Host { get; set; }
    }
}

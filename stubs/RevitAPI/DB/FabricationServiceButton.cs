// Stand-in for Autodesk.Revit.DB.FabricationServiceButton (Revit API): a button of a fabrication
// service, which places one kind of part (a hanger, for one).
namespace Autodesk.Revit.DB
{
    public class FabricationServiceButton
    {
        /// <summary>Stand-in: a button named as it is shown, placing hangers or not.</summary>
        public FabricationServiceButton(string name, bool isAHanger)
        {
            Name = name;
            IsAHanger = isAHanger;
        }

        public string Name { get; }

        public bool IsAHanger { get; }
    }
}

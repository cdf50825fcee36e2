using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// Host for a fabrication part (ductwork, pipework), measured as an MEP run.
    /// </summary>
    public class FabricationMepHost : MepHost
    {
        public FabricationMepHost(FabricationPart fabricationPart) : base(fabricationPart)
        {
        }
    }
}

// Stand-in for Autodesk.Revit.DB.FabricationConfiguration (Revit API): the fabrication configuration of
// a document and the services loaded from it. The host loads services into the stand-in.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration
    {
        private static readonly ConditionalWeakTable<Document, FabricationConfiguration> _configurations =
            new ConditionalWeakTable<Document, FabricationConfiguration>();

        private readonly List<FabricationService> _services = new List<FabricationService>();

        public static FabricationConfiguration GetFabricationConfiguration(Document document) =>
            _configurations.GetValue(document, d => new FabricationConfiguration());

        public IList<FabricationService> GetAllLoadedServices() => _services.ToArray();

        /// <summary>Stand-in: the host loads a service.</summary>
        public void LoadService(FabricationService service) => _services.Add(service);
    }
}

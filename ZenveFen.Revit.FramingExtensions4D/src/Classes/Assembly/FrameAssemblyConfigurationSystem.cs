using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Picks the assembly (workshop drawing) configuration of a document for frame hosts and their
    /// assemblies: the one that the host's type names in its configuration parameter, the one kept on
    /// an assembly, or the document's default one.
    /// </summary>
    public class FrameAssemblyConfigurationSystem
    {
        private readonly Document _doc;

        public FrameAssemblyConfigurationSystem(Document doc)
        {
            _doc = doc;
        }

        /// <summary>The configuration for new assemblies of the hosts: that of the first host's type, else the default one.</summary>
        public DefaultWorkShopmanager GetAssemblyConfigFramingTools(List<WallAndFrames> frameHosts) =>
            frameHosts.Select(x => GetPredefinedAssemblyConfigurationFromTypeParameter(x.FrameHost.DirectFrameHost)).FirstOrDefault(c => c != null)
            ?? AssemblyViewConfigRepository.GetDefaultConfig(_doc);

        /// <summary>The configuration that the assembly was made with (its configuration parameter, else its stored info); null when it has none.</summary>
        public DefaultWorkShopmanager GetAssemblyConfigFramingTools(AssemblyInstance assembly)
        {
            string name = assembly.LookupParameter(GLOBAL_SETTINGS.SDC)?.AsString();
            if (string.IsNullOrWhiteSpace(name)) name = AssemblyInfo.Get(assembly)?.ConfigurationName;
            return string.IsNullOrWhiteSpace(name) ? null : AssemblyViewConfigRepository.GetConfigByName(_doc, name);
        }

        /// <summary>The configuration that the host's type names in its configuration parameter; null when it names none.</summary>
        public DefaultWorkShopmanager GetPredefinedAssemblyConfigurationFromTypeParameter(Element frameHost)
        {
            string name = _doc.GetElement(frameHost.GetTypeId())?.LookupParameter(GLOBAL_SETTINGS.SDC)?.AsString();
            return string.IsNullOrWhiteSpace(name) ? null : AssemblyViewConfigRepository.GetConfigByName(_doc, name);
        }
    }
}

/*
 * Connects the generic tree configuration manager to numbering setups for one Revit document. The
 * repository comes from NumberingSetupRepository for that document, and each managed
 * NumberingSetupConfiguration is wrapped in a NumberingSetupTreeWindowVm built with the same
 * document.
 */
using System.Xml.Serialization;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using Autodesk.Revit.DB;
using Microsoft.Win32;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupConfigurationManager :
        ZenveFen.CommonControls.UI.TreeConfiguration.Configuration.GenericConfigManager<Numbering.NumberingSetupConfiguration, NumberingSetupTreeWindowVm>
    {
        /// <summary>
        /// The form and the name of the configuration to activate, empty by default, pass unchanged
        /// to the base class.
        /// </summary>
        public NumberingSetupConfigurationManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
            : base(Numbering.NumberingSetupRepository.GetRepository(doc), x => new NumberingSetupTreeWindowVm(x, doc),
                form, doc, activateConfiguration)
        {
        }
    }
}

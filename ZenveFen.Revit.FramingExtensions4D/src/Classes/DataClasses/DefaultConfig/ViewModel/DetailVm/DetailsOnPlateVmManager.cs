/*
 * Keeps a list of VerticalHolesElementVM view models and passes each rule-parameter call on to
 * every one of them in insertion order. Models are registered with Add, then CreateRuleParameters
 * builds their parameters, and later UpdateFromRuleParameters pulls the edited values back from
 * the document.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    public class DetailsOnPlateVmManager
    {
        public List<VerticalHolesElementVM> ViewModels = new List<VerticalHolesElementVM>();

        public void Add(VerticalHolesElementVM model) => ViewModels.Add(model);

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce globalHoles, ConfigurationType ct)
        {
            ViewModels.ForEach(vm => vm.CreateRuleParameters(doc, lengthFormat, globalHoles, ct));
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            ViewModels.ForEach(vm => vm.UpdateFromRuleParameters(doc));
        }
    }
}

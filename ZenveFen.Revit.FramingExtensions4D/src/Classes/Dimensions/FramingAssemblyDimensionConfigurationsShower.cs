/*
 * Opens the dimensioning configuration window through a view model supplied by a static factory,
 * preselects a configuration by name, and reports which configuration was selected when the window
 * closed. The factory must be assigned before any call; without it nothing is shown.
 */
using System;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public class FramingAssemblyDimensionConfigurationsShower
    {
        //------------------------
        //data

        public static Func<IProvider<MainTreeViewModel>> GetDimensioningViewModel;


        //------------------------
        //code
        
        public FramingAssemblyDimensionConfigurationsShower()
        {

        }

        /// <summary>
        /// Convenience overload that discards the selected configuration name.
        /// </summary>
        public bool? ShowDimensioningConfigWindow(bool modeless, object activateConfiguration)
        {
            string name;
            return ShowDimensioningConfigWindow(modeless, activateConfiguration, out name);
        }

        public bool? ShowDimensioningConfigWindow(bool modeless, object activateConfiguration, out string lastSelectedConfigurationName)
        {
            // "-1" is the reported name when no factory is set or when no selected configuration
            // with a name is found after the window closes.
            lastSelectedConfigurationName = "-1";
            if (GetDimensioningViewModel != null)
            {
                string activateConfigurationString = "";

                // The preselection is matched by the string form of the argument, and null becomes
                // an empty string.
                if (activateConfiguration != null)
                {
                    activateConfigurationString = activateConfiguration.ToString();
                }


                MainTreeViewModel viewModel = GetDimensioningViewModel().Provide();
                // The initial configuration provider is replaced before ShowView, so the window
                // opens with the requested configuration.
                viewModel.ConfigurationSelectionViewModel.ChangeInitialConfigProvider(new MeasureConfigCollectionProviderByName(activateConfigurationString));

                bool result = viewModel.ShowView();

                if(viewModel != null)
                {
                    if(viewModel.ConfigurationSelectionViewModel?.SelectedMeasureConfiguration?.Model?.Name != null)
                    {
                        lastSelectedConfigurationName = viewModel.ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Name;
                    }
                }
                return result;
            }

            // Without a factory the call returns false and no window opens; the code here only
            // ever returns true or false.
            return false;
        }
    }
}

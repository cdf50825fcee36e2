/*
 * Opens the advanced CNC export settings window as a modal dialog and returns its result. It first
 * builds a window shower keyed by a fixed identifier. Only when that window is not already open
 * does it set the window up and show it. Setup merges the tab-template resource dictionary,
 * attaches the document container, and builds a config manager from the five filtering view models
 * and the visibility settings. It then binds the manager's current configuration, sizes and titles
 * the form, and restores the saved window settings. Any exception, or an already open window,
 * gives null.
 */
using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.Repository.Configuration;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.Common.UI;
using System.ComponentModel;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedConfigTMainWindowShower : TMainWindow2Shower<AdvancedConfigTreeWindowVM> 
    {

        public AdvancedConfigTMainWindowShower(Document doc, string activateConfiguration = "")
            : base("5FDF8129-C494-45FB-8EF1-57E175BD377C")
        {
            
        }
        public static bool? ShowForm(string title, DocumentContainer docH, string helpURl, string configurationsDirectory, 
            FilteringBy3ViewModel<Element, Parameter, object> sidingNailersFilteringVm, 
            FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingNailersFilteringVm, 
            FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingNailersFilteringVm,
            FilteringBy3ViewModel<Element, Parameter, object> exteriorSheatingFilteringVm,
            FilteringBy3ViewModel<Element, Parameter, object> interiorSheatingFilteringVm,
            AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings)
        {
            try
            {
           
       
                // The identifier matches the one the instance constructor passes to the base
                // class, so both refer to the same window.
                TMainWindow2Shower<AdvancedConfigTreeWindowVM> window = new TMainWindow2Shower<AdvancedConfigTreeWindowVM>("5FDF8129-C494-45FB-8EF1-57E175BD377C");

                // When the window is already open nothing is shown and the method falls through to
                // return null.
                if (!window.WasAlreadyOpened)
                {
                    ResourceDictionary rd = new ResourceDictionary();
                    rd.Source = new Uri("pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Classes/CNC/ExportConfig/AdvancedSettingsTabTemplates.xaml", UriKind.RelativeOrAbsolute);
                    // The templates are merged into the form's resources before any configuration
                    // is bound, so the tabs can find them when the form renders.
                    window.Form.Resources.MergedDictionaries.Add(rd);
                    window.Form.DocHolder = docH;
                    window.ConfigManager = new AdvancedExportConfigConfigManager(window.Form, docH, configurationsDirectory, 
                        sidingNailersFilteringVm, exteriorSheatingNailersFilteringVm, interiorSheatingNailersFilteringVm,
                        exteriorSheatingFilteringVm, interiorSheatingFilteringVm,advancedExportSettingsVisibilitySettings);
                    // The config manager must exist first, because the bound view model comes from
                    // it.
                    window.Form.BindCurrentConfig(window.ConfigManager.GetCurentConfigVM());
               

                    
            
                    window.Form.Width = 1151;
                    window.Form.Height = 700;
                    window.Form.HelpUrl = helpURl;
                    window.Form.Title = title;
                    // Saved settings are applied after the 1151 x 700 defaults, so a stored size
                    // or position overrides them; when no settings file is found the defaults
                    // stay.
                    var mySetting = ConfigurableWindowSettings.Get("AdvancedConfigWindowSettings.xml");
                    if (mySetting != null)
                        mySetting.ApplySettings(window.Form);
                    // Hooking Closing lets the window's current settings be written back when the
                    // user closes it.
                    window.Form.Closing += new CancelEventHandler(ConfigurableWindowSettings.formSheathingConfiguration_Closing);
                    var byref = window.Form.ShowDialog();

                    return byref;

                }
          }
            catch (Exception )
            {

             }
            // Reached when the window was already open or when any step above threw.
            return null;
        }

    }
 }

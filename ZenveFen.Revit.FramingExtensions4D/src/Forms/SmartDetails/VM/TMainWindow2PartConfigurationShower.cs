using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using ZenveFen.Common.UI;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// Opens the Smart Details configuration tree window as a modal dialog and drives it through
    /// static event handlers. The handlers share state through the static fields below, because
    /// they cannot reach the shower instance any other way.
    /// </summary>
    public class TMainWindow2PartConfigurationShower : TMainWindow2Shower<ConfigurationTreeWindowVM>
    {
        /// <summary>
        /// The shower whose form the static handlers read from. It must be set before any handler
        /// fires, because every handler reaches the form's list box and tab control through it.
        /// </summary>
        private static TMainWindow2Shower<ConfigurationTreeWindowVM> _currentShower;
        /// <summary>
        /// The SmartDetailsConfiguration behind the tree node selected last. It is null when that
        /// node's data is some other type, and tc_SelectionChanged then records nothing.
        /// </summary>
        private static SmartDetailsConfiguration oneTabConfiguration;
        /// <summary>
        /// The tab index restored after each list selection in single-rule mode. ShowForm seeds it
        /// from the rule being edited, and the full-configuration handler does not use it.
        /// </summary>
        private static int _currentTabControlIndex;

        /// <summary>
        /// Registers under the same key string that ShowForm passes, so both refer to the same
        /// window slot.
        /// </summary>
        public TMainWindow2PartConfigurationShower(Document doc, string activateConfiguration = "")
            : base(@"E216E2CB-D52C-4833-BC56-2F7B62230BD5")
        {
        }
        /// <summary>
        /// Returns the dialog result from ShowDialog. It returns null if the window was already
        /// open, if setup threw, or if the dialog itself threw. isOneUpdate picks single-rule mode,
        /// which preselects a tree node and tab from modifyOneRule; otherwise every node opens on
        /// its first tab.
        /// </summary>
        public static bool? ShowForm(string title,
                                     ConfigurationTreeWindowVM nodes,
                                     UIApplication uiApp,
                                     string helpURl,
                                     bool isUpdate,
                                     List<SmartDetailHost> selectedElements,
                                     SmartDetailsConfiguration externalConfigFromElement = null,
                                     bool isOneUpdate = false,
                                     SDRule modifyOneRule = null)
        {
            #region mainWindowConfig
            // A new shower object is built on every call, and WasAlreadyOpened on it decides
            // whether anything is shown at all.
            TMainWindow2Shower<ConfigurationTreeWindowVM> tMainWindow2PartConfigurationShower = new TMainWindow2Shower<ConfigurationTreeWindowVM>(@"E216E2CB-D52C-4833-BC56-2F7B62230BD5", false);
            // Any exception during setup lands in the outer catch, which clears WasAlreadyOpened
            // so a later call can open the window again.
            try
            {
                //First open in windows
                if (tMainWindow2PartConfigurationShower.WasAlreadyOpened == false)
                {
                    #region TMainWindow2PartConfigurationShower
                    // Template dictionaries and drag-drop support are attached before the
                    // configuration is bound, so the bound nodes render with them.
                    TreeConfigWindowHelper.SetTemplateDictionaries(tMainWindow2PartConfigurationShower.Form);
                    new SmartDetailsTabDragDrop(tMainWindow2PartConfigurationShower.Form);
                    //Global configmanager for accesing parameters
                    tMainWindow2PartConfigurationShower.ConfigManager = new Controllers.ConfigManagerSettings(uiApp, tMainWindow2PartConfigurationShower.Form, uiApp.ActiveUIDocument.Document, isUpdate, selectedElements, externalConfigFromElement, isOneUpdate);
                    tMainWindow2PartConfigurationShower.Form.DocHolder = new DocumentContainer(uiApp);
                    // Binds the view model built by the ConfigManager created just above, so the
                    // config manager must exist before this line.
                    tMainWindow2PartConfigurationShower.Form.BindCurrentConfig(tMainWindow2PartConfigurationShower.ConfigManager.GetCurentConfigVM());
                    // These are default sizes; ApplySettings below runs afterwards, so any size it
                    // restores replaces them.
                    tMainWindow2PartConfigurationShower.Form.Width = 1209;
                    tMainWindow2PartConfigurationShower.Form.Height = 652;
                    tMainWindow2PartConfigurationShower.Form.HelpUrl = helpURl;

                    // Fixes the tree list column at 185 device-independent pixels.
                    tMainWindow2PartConfigurationShower.Form.grid.ColumnDefinitions[0].Width = new GridLength(185);

                    tMainWindow2PartConfigurationShower.Form.Icon = new System.Windows.Media.Imaging.BitmapImage
                        (new Uri(@"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/SmartDetails/Resources/Images/SmartConnections16.png"));

                    tMainWindow2PartConfigurationShower.Form.Title=title;//Window title

                    //Add window settings
                    ConfigurableWindowSettings wndSettings = ConfigurableWindowSettings.Get("SmartDetailsWindowSettings.xml");
                    // Get may return null, for example when there is no stored settings file, and
                    // the form then keeps the defaults set above.
                    wndSettings?.ApplySettings(tMainWindow2PartConfigurationShower.Form);
                    tMainWindow2PartConfigurationShower.Form.Closing += ConfigurableWindowSettings.form_ConfigAndInserClosing;

                    // Single-rule mode only wires handlers when a rule is given. With isOneUpdate
                    // true and modifyOneRule null, no selection handlers are attached and the
                    // shared shower keeps its previous value.
                    if (isOneUpdate==true)
                    {
                        if (modifyOneRule!=null)
                        {
                            // Stored before the list selection is set, so ListBox_Selectionchanged
                            // can reopen the rule's tab when it fires.
                            _currentTabControlIndex = modifyOneRule.SelectedTabIndex;
                            // Must precede the SelectedIndex assignment, because the handler it
                            // triggers reads the form through CurrentShower.
                            SetCurrentShower(tMainWindow2PartConfigurationShower);
                            tMainWindow2PartConfigurationShower.Form.listBox.SelectionChanged += ListBox_Selectionchanged;
                            tMainWindow2PartConfigurationShower.Form.tc.SelectionChanged += tc_SelectionChanged;
                            // Setting SelectedIndex after subscribing raises SelectionChanged at
                            // once. The handler then loads the node data and tabs and selects
                            // _currentTabControlIndex before the dialog is shown.
                            tMainWindow2PartConfigurationShower.Form.listBox.SelectedIndex = SmartDetailsTreeNodesDragDropReorderer.GetTreeNodeIndexFromSingleRule(modifyOneRule, externalConfigFromElement);
                        }
                    }
                    else
                    {
                        //Current shower update
                        _currentShower = tMainWindow2PartConfigurationShower;
                        // In full mode no node is preselected; the tabs fill in when the user
                        // first picks a tree node.
                        tMainWindow2PartConfigurationShower.Form.tc.SelectionChanged += tc_SelectionChanged;
                        tMainWindow2PartConfigurationShower.Form.listBox.SelectionChanged += ListBox_SelectionChangedFullConfiguration;
                    }

                    if (isUpdate)
                    {
                        // Hidden rather than Collapsed keeps the button's layout space, so the
                        // remaining buttons do not shift in update mode.
                        tMainWindow2PartConfigurationShower.Form.buttonOk.Visibility = Visibility.Hidden;
                    }
                    #endregion

                    // Exceptions from the dialog return null here, before the outer catch, so in
                    // that case WasAlreadyOpened is not reset.
                    try
                    {
                        bool? dialogResult = tMainWindow2PartConfigurationShower.Form.ShowDialog();

                        // Node order is written back only when editing an element's own
                        // configuration and the user confirmed the dialog.
                        if ((externalConfigFromElement != null)&&(dialogResult.Value == true))
                        {
                            try
                            {
                                // A failure while saving the order is swallowed, so the dialog
                                // result is still returned.
                                SmartDetailsTreeNodesDragDropReorderer.SavePlacementOrder(tMainWindow2PartConfigurationShower.Form.Nodes.TreeNodes, externalConfigFromElement);
                            }
                            catch
                            {
                                //Do nothing mo matte which type or shape
                            }
                        }

                        return dialogResult;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            catch
            {
                tMainWindow2PartConfigurationShower.WasAlreadyOpened = false;
            }
            // Reached when the window was already open or setup failed.
            return null;
            #endregion
        }

        private static void SetCurrentShower(TMainWindow2Shower<ConfigurationTreeWindowVM> currentShower)
        {
            _currentShower= currentShower;
        }

        /// <summary>
        /// Static access to the shared state. CurrentShower and _currentShower refer to the same
        /// field and are used interchangeably by the handlers.
        /// </summary>
        public static TMainWindow2Shower<ConfigurationTreeWindowVM> CurrentShower { get => _currentShower; set => _currentShower = value; }
            public static SmartDetailsConfiguration OneTabConfiguration { get => oneTabConfiguration; set => oneTabConfiguration = value; }
            public static int CurrentTabControlIndex { get => _currentTabControlIndex; set => _currentTabControlIndex = value; }

            /// <summary>
            /// Lets the window's height follow its content after a resize, while the width stays as
            /// the user left it.
            /// </summary>
            private static void Form_ResizeEnd(object sender, EventArgs e)
            {
                TreeConfigMainWindow configTopDrawerDimensioning = sender as TreeConfigMainWindow;
                configTopDrawerDimensioning.SizeToContent = SizeToContent.Height;
            }

            /// <summary>
            /// List handler for single-rule mode. It matches the full-configuration handler except
            /// that it restores _currentTabControlIndex instead of resetting to the first tab.
            /// </summary>
            private static void ListBox_Selectionchanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged is a bubbling routed event, so selections inside list items
                // (for example combo boxes) also arrive here. This check keeps only those raised
                // by the list box itself.
                if (e.Source is ListBox)
                {
                    TreeViewNodeProvider node = CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider;
                    if (node != null)
                    {
                        CurrentShower.Form.NodeData = node.Data;
                        CurrentShower.Form.VisibilitySettings = node.VisibilitySettings;

                        // oneTabConfiguration is updated before tc.SelectedIndex changes below.
                        // The tab change recorded by tc_SelectionChanged therefore goes into the
                        // newly selected configuration.
                        oneTabConfiguration = _currentShower.Form.NodeData as SmartDetailsConfiguration; //Understand current config.

                        if (oneTabConfiguration != null)
                        {
                            // The group box switches below key off this index. For example,
                            // selecting the fifth tree node gives index 4, which enables the four
                            // PointSideFaces group boxes, and index 6 enables the four PointBased
                            // ones. These flags are only ever set to true here; other indices
                            // leave them unchanged.
                            oneTabConfiguration.SelectedTreeNodeIndex = CurrentShower.Form.listBox.SelectedIndex;
                            oneTabConfiguration = _currentShower.Form.NodeData as SmartDetailsConfiguration; //Understand current config.

                            #region EnableGroupBox
                            //Enable GroupBox if User SelectTreeNodeingnIndex == 4,5,6
                            if (oneTabConfiguration.SelectedTreeNodeIndex == 6) //Bases
                            {
                                oneTabConfiguration.PointBased.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointBased2.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointBased3.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointBased4.ConnTypeSettings.EnabledGroupBox = true;
                            }

                            //Enable GroupBox if User SelectTreeNodingnIndex == 4,5,6
                            if (oneTabConfiguration.SelectedTreeNodeIndex == 5)
                            {
                                oneTabConfiguration.PointEndFaces.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointEndFaces2.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointEndFaces3.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointEndFaces4.ConnTypeSettings.EnabledGroupBox = true;
                            }

                            //Enable GroupBox if User SelectTreeNodingnIndex == 4,5,6
                            if (oneTabConfiguration.SelectedTreeNodeIndex == 4)
                            {
                                oneTabConfiguration.PointSideFaces.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointSideFaces2.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointSideFaces3.ConnTypeSettings.EnabledGroupBox = true;
                                oneTabConfiguration.PointSideFaces4.ConnTypeSettings.EnabledGroupBox = true;
                            }

                            #endregion
                        }
                        ObservableCollectionEx<ITreeViewTabProvider> tabs = node.TabsProvider;
                        // The visible tabs are copied into a new collection, so a tab whose
                        // IsVisible changes later shows or hides only on the next node selection.
                        CurrentShower.Form.tc.ItemsSource = new ObservableCollection<ITreeViewTabProvider>(
                            node.TabsProvider.Where(x => x.IsVisible));
                    }
                    // Runs even when no node is selected. Changing SelectedIndex raises
                    // tc_SelectionChanged, which writes this index into the current configuration.
                    CurrentShower.Form.tc.SelectedIndex = _currentTabControlIndex;
                }
            }
            catch
            {
            }
        }

            /// <summary>
            /// List handler for full-configuration mode, attached when ShowForm runs without
            /// isOneUpdate.
            /// </summary>
            private static void ListBox_SelectionChangedFullConfiguration(object sender, SelectionChangedEventArgs e)
            {
                try
                {
                    if (e.Source is ListBox)
                    {
                        TreeViewNodeProvider node = CurrentShower.Form.listBox.SelectedItem as TreeViewNodeProvider;
                        if (node != null)
                        {
                            CurrentShower.Form.NodeData = node.Data;
                            CurrentShower.Form.VisibilitySettings = node.VisibilitySettings;
                            // Configurations that are not SmartDetailsConfiguration leave this
                            // null, and their index and group box updates are skipped.
                            oneTabConfiguration= _currentShower.Form.NodeData as SmartDetailsConfiguration; //Understand current config.
                            if (oneTabConfiguration != null)
                            {
                                oneTabConfiguration.SelectedTreeNodeIndex = CurrentShower.Form.listBox.SelectedIndex;
                                //Enable GroupBox if User SelectTreeNodingnIndex == 4,5,6
                                if (oneTabConfiguration.SelectedTreeNodeIndex == 6) //Bases
                                {
                                    oneTabConfiguration.PointBased.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointBased2.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointBased3.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointBased4.ConnTypeSettings.EnabledGroupBox = true;
                                }
                                //Enable GroupBox if User SelectTreeNodingnIndex == 4,5,6
                                if (oneTabConfiguration.SelectedTreeNodeIndex == 5)
                                {
                                    oneTabConfiguration.PointEndFaces.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointEndFaces2.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointEndFaces3.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointEndFaces4.ConnTypeSettings.EnabledGroupBox = true;
                                }
                                //Enable GroupBox if User SelectTreeNodingnIndex == 4,5,6
                                if (oneTabConfiguration.SelectedTreeNodeIndex == 4)
                                {
                                    oneTabConfiguration.PointSideFaces.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointSideFaces2.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointSideFaces3.ConnTypeSettings.EnabledGroupBox = true;
                                    oneTabConfiguration.PointSideFaces4.ConnTypeSettings.EnabledGroupBox = true;
                                }

                            }
                            ObservableCollectionEx<ITreeViewTabProvider> tabs = node.TabsProvider;
                            CurrentShower.Form.tc.ItemsSource = new ObservableCollection<ITreeViewTabProvider>(
                                node.TabsProvider.Where(x => x.IsVisible));
                        }
                        // Every newly selected node starts on its first visible tab, whatever tab
                        // was open before.
                        CurrentShower.Form.tc.SelectedIndex = 0; //ResetSelect Index to 0 
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Records the selected tab in the current configuration and pushes pending text box
            /// edits. Unlike the list handlers it does not check e.Source, so selection changes
            /// bubbling up from controls inside the tabs also reach it.
            /// </summary>
            private static void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                try
                {
                    // Null until a tree node holding a SmartDetailsConfiguration has been
                    // selected.
                    if (oneTabConfiguration != null)
                    {
                        oneTabConfiguration.SelectedTabIndex = CurrentShower.Form.tc.SelectedIndex;
                    }
                    try
                    {
                        // Raising LostFocus on the focused text box lets its LostFocus handlers
                        // run, such as a binding using the default LostFocus update trigger. This
                        // happens even though keyboard focus has not moved, so the typed value is
                        // committed before the tab content changes.
                        object focussedElement = Keyboard.FocusedElement;
                        if (focussedElement is System.Windows.Controls.TextBox)
                        {
                            ((System.Windows.Controls.TextBox)focussedElement).RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent));
                        }
                    }
                    catch
                    {
                    }
                }
            catch
            {
            }
        }
    }
}

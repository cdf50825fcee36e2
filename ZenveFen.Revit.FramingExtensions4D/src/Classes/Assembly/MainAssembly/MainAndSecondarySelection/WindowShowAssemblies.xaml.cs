/*
 * Code-behind for a WPF window that lists framing-assembly commands as menu items and runs them
 * against the active Revit document. The constructor creates a DocumentContainer and an element
 * view controller for hiding and isolating elements. InitMenuItems then fills ManagerMenuItems
 * from an ActionCommandProvider, optionally adding three group-identity options, where checking
 * one clears the other two, and show-primary-assembly entries. Each click disables the window and
 * hands the work to TaskExecutor under ModelessDomainName, and the task re-enables the window when
 * it is done. Option states load from the ToolSettings config and live in GLOBAL_SETTINGS while
 * the window is open; on close they are written back and hidden elements are restored.
 */
using System;
using ZenveFen.Common.Excecutors.AppDomainBasedStatic;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZenveFen.CommonControls.Models.Commands;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.BIDGUI;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.Controls;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Binding = System.Windows.Data.Binding;
using MessageBox = ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    /// <summary>
    /// Interaction logic for WindowShowAssemblies.xaml
    /// </summary>
    public partial class WindowShowAssemblies : System.Windows.Window
    {
        /// <summary>
        /// Domain name handed to TaskExecutor for every menu action. The setter also forwards it to
        /// the view controller, which the constructor initialized with the empty default, so a
        /// value assigned after construction reaches both.
        /// </summary>
        public string ModelessDomainName
        {
            get { return _modelessDomainName; }
            set
            {
                _modelessDomainName = value;
                if (_elementViewController != null)
                    _elementViewController.ModelessDomainName = value;
            }
        }

        /// <summary>
        /// Menu entries built by InitMenuItems in display order, mixing Separator controls with
        /// MenuItem and CheckableGroupItem entries.
        /// </summary>
        public List<System.Windows.Controls.Control> ManagerMenuItems
        {
            get { return _managerMenuItems; }

            set { _managerMenuItems = value; }
        }

        private bool _loaded;
        private string _modelessDomainName = "";
        /// <summary>
        /// Wraps the UIApplication; its ActiveUiDocument is read each time a task runs, so actions
        /// target whichever document is active at that moment.
        /// </summary>
        private DocumentContainer _docH;
        private List<Control> _managerMenuItems = new List<Control>();
        /// <summary>
        /// Hides, isolates and unhides elements for this window; it is also handed to the isolate
        /// commands created in InitMenuItems.
        /// </summary>
        private ZenveFen.Revit.Extentions.BIDGUI.ElementViewController.ElementViewControl _elementViewController;
        /// <summary>
        /// Assigned only when the provider's ShowOtherMenus is set; otherwise it stays null.
        /// </summary>
        private IdenticalFrameHostIsolateCommands _isolateController;



        /// <summary>
        /// The view controller must exist before InitMenuItems runs, because the menu setup passes
        /// it to IdenticalFrameHostIsolateCommands.
        /// </summary>
        public WindowShowAssemblies(UIApplication uiApp, ActionCommandProvider commandProvider,
            System.Windows.Media.Imaging.BitmapImage icon = null)
        {
            // Without a supplied icon, the window falls back to the 16x16 image packed in this
            // assembly's resources.
            if (icon != null)
                Icon = icon;
            else
                Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(
                    "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Resources/wall+ 16x16.png",
                    UriKind.RelativeOrAbsolute));


            _docH = new DocumentContainer(uiApp);
            _elementViewController = new ZenveFen.Revit.Extentions.BIDGUI.ElementViewController.ElementViewControl(_docH);
            _elementViewController.FormDialogType = ZenveFen.Global.FormDialogType.KeepActveWindow;
            _elementViewController.ModelessDomainName = ModelessDomainName;
            _elementViewController.UnhideOnIsolate = false;
            _elementViewController.UnhideCategoriesOnly = true;

            // An exception from loading the XAML is swallowed, so the menu items, DataContext,
            // title and help binding below are still set up.
            try
            {
                InitializeComponent();
            }
            catch
            {
            }



            InitMenuItems(commandProvider);
            // With the window as its own DataContext, bindings in its XAML resolve against this
            // class's public properties.
            DataContext = this;
            Title = Ac.Mui.Localization.GetString("FormShowAssemblies");
            // Routes ApplicationCommands.Help, bound to F1 by default in WPF, to the help URL from
            // the app-domain config. CanExecute is always true, and marking the event handled
            // stops it from bubbling further.
            var helpCommand = new CommandBinding(ApplicationCommands.Help);
            helpCommand.CanExecute += (sender, e) => e.CanExecute = true;
            helpCommand.Executed += (sender, e) =>
            {
                Ac.Gui.Controls.HttpLinkLauncher.OpenLink(
                    ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl(""));
                e.Handled = true;
            };
            CommandBindings.Add(helpCommand);
        }

        /// <summary>
        /// Restores elements hidden by the view controller and the isolate commands. Callers from a
        /// Revit event pass true to get the variants that run directly. Other callers, such as
        /// Window_Closing passing false, get the task-based unhide and Unhide(null). Any exception
        /// is swallowed.
        /// </summary>
        public void DocumentIsAboutToChange(bool callingFromRevitEvent)
        {
            try
            {
                if (callingFromRevitEvent)
                {
                    _elementViewController.UnhideHiddenElementsWithoutTask();
                    _isolateController.UnhideWithoutTask();
                }
                else
                {
                    _elementViewController.UnhideHiddenElementsWithTask();
                    _isolateController.Unhide(null);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Replaces default wheel scrolling with a fixed step of three lines per wheel event,
        /// whatever the size of Delta. For example, Delta +120 and Delta +360 both call LineUp
        /// three times, and Delta 0 falls into the down branch.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scv = sender as ScrollViewer;
            if (e.Delta > 0)
            {
                scv.LineUp();
                scv.LineUp();
                scv.LineUp();
            }
            else
            {
                scv.LineDown();
                scv.LineDown();
                scv.LineDown();
            }

            // Marking the event handled keeps the ScrollViewer's own wheel handling from scrolling
            // a second time.
            e.Handled = true;
        }


        public void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Fills ManagerMenuItems in three stages: first the optional group-identity options and a
        /// separator, then one entry per provider command, then the optional primary-assembly
        /// entries. ShowOtherMenus gates the first and last stages and the creation of
        /// _isolateController.
        /// </summary>
        private void InitMenuItems(ZenveFen.CommonControls.Models.Commands.ActionCommandProvider commandProvider)
        {
            var widthBinding = new Binding("ActualWidth");
            widthBinding.Mode = BindingMode.OneWay;
            var converter = new ActualWidthCalculate();
            widthBinding.Converter = converter;
            var defaultThickness = new Thickness(-20, 3, -45, 3);


            // Each of the three checkable options mirrors a GLOBAL_SETTINGS flag. It starts from
            // the persisted ToolSettings value, and Window_Closing writes the flag back to that
            // config.
            if (commandProvider.ShowOtherMenus)
            {
                var miGroupTypeAffectIdentity = new CheckableGroupItem();
                miGroupTypeAffectIdentity.Name = "cUnhideAssemblies";
                miGroupTypeAffectIdentity.Header =
                    FramingLocalizationUtils.GetString("globalMessageModelGroupsAffectsHostIdentity");
                miGroupTypeAffectIdentity.ToolTip = new CustomTooltip(
                    FramingLocalizationUtils.GetString("globalMessageModelGroupsAffectsHostIdentity"),
                    FramingLocalizationUtils.GetString("globalMessageModelGroupsAffectsHostIdentityTooltip"));
                // Copies the item's IsChecked into the global flag on Checked, Unchecked and Click
                // alike, so the flag follows the item whichever of these events it raises.
                RoutedEventHandler groupTypeAffectIdentityChanged = (s, e) =>
                {
                    GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity = miGroupTypeAffectIdentity.IsChecked;
                };
                miGroupTypeAffectIdentity.Checked += groupTypeAffectIdentityChanged;
                miGroupTypeAffectIdentity.Unchecked += groupTypeAffectIdentityChanged;
                miGroupTypeAffectIdentity.Click += groupTypeAffectIdentityChanged;
                miGroupTypeAffectIdentity.IsCheckable = true;

                miGroupTypeAffectIdentity.IsChecked =
                    DataClasses.DefaultConfig.ViewModel.ToolSettings.GetConfig()
                        .ModelGroupsAffectsFrameHostIdentity;


                var miGroupInstanceAffectIdentity = new CheckableGroupItem();
                miGroupInstanceAffectIdentity.Name = "miGroupInstanceAffectIdentity";
                miGroupInstanceAffectIdentity.Header =
                    FramingLocalizationUtils.GetString("globalMessageGroupInstanceAffectIdentity");
                miGroupInstanceAffectIdentity.ToolTip = new CustomTooltip(
                    FramingLocalizationUtils.GetString("globalMessageGroupInstanceAffectIdentity"),
                    FramingLocalizationUtils.GetString("globalMessageGroupInstanceAffectIdentityTooltip"));
                RoutedEventHandler groupInstanceAffectIdentityChanged = (s, e) =>
                {
                    GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity =
                        miGroupInstanceAffectIdentity.IsChecked;
                };
                miGroupInstanceAffectIdentity.Checked += groupInstanceAffectIdentityChanged;
                miGroupInstanceAffectIdentity.Unchecked += groupInstanceAffectIdentityChanged;
                miGroupInstanceAffectIdentity.Click += groupInstanceAffectIdentityChanged;
                miGroupInstanceAffectIdentity.IsCheckable = true;

                miGroupInstanceAffectIdentity.IsChecked =
                    DataClasses.DefaultConfig.ViewModel.ToolSettings.GetConfig()
                        .ModelGroupsInstanceAffectsFrameHostIdentity;

                var miAllHostAreUniqueInGroup = new CheckableGroupItem();
                miAllHostAreUniqueInGroup.Name = "miAllHostAreUniqueInGroup";
                miAllHostAreUniqueInGroup.Header =
                    FramingLocalizationUtils.GetString("globalAllHostAreUniqueInGroup");
                miAllHostAreUniqueInGroup.ToolTip =
                    new CustomTooltip(FramingLocalizationUtils.GetString("globalAllHostAreUniqueInGroup"),
                        FramingLocalizationUtils.GetString("globalAllHostAreUniqueInGroupTooltip"));
                RoutedEventHandler allHostAreUniqueInGroupChanged = (s, e) =>
                {
                    GLOBAL_SETTINGS.AllHostAreUniqueInGroup = miAllHostAreUniqueInGroup.IsChecked;
                };
                miAllHostAreUniqueInGroup.Checked += allHostAreUniqueInGroupChanged;
                miAllHostAreUniqueInGroup.Unchecked += allHostAreUniqueInGroupChanged;
                miAllHostAreUniqueInGroup.Click += allHostAreUniqueInGroupChanged;
                miAllHostAreUniqueInGroup.IsCheckable = true;

                miAllHostAreUniqueInGroup.IsChecked = DataClasses.DefaultConfig.ViewModel.ToolSettings.GetConfig()
                    .AllHostAreUniqueInGroup;


                // These CheckChanged handlers make the options exclusive on check. The new state
                // arrives as the sender, is cast to bool, and is stored on the item and its flag;
                // a true state then clears the other two items. Unchecking leaves the others
                // alone, so all three can be off. For example, checking "all hosts unique" while
                // "group type" is on sets both other items to unchecked.
                miGroupInstanceAffectIdentity.CheckChanged += (s, e) =>
                {
                    var isChecked = (bool)s;
                    miGroupInstanceAffectIdentity.IsChecked = isChecked;
                    GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity = isChecked;
                    if (isChecked)
                    {
                        miAllHostAreUniqueInGroup.IsChecked = false;
                        miGroupTypeAffectIdentity.IsChecked = false;
                    }
                };

                miGroupTypeAffectIdentity.CheckChanged += (s, e) =>
                {
                    var isChecked = (bool)s;
                    miGroupTypeAffectIdentity.IsChecked = isChecked;
                    GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity = isChecked;
                    if (isChecked)
                    {
                        miAllHostAreUniqueInGroup.IsChecked = false;
                        miGroupInstanceAffectIdentity.IsChecked = false;
                    }
                };
                miAllHostAreUniqueInGroup.CheckChanged += (s, e) =>
                {
                    var isChecked = (bool)s;
                    GLOBAL_SETTINGS.AllHostAreUniqueInGroup = isChecked;
                    miAllHostAreUniqueInGroup.IsChecked = isChecked;
                    if (isChecked)
                    {
                        miGroupTypeAffectIdentity.IsChecked = false;
                        miGroupInstanceAffectIdentity.IsChecked = false;
                    }
                };

                ManagerMenuItems.Add(miGroupTypeAffectIdentity);
                ManagerMenuItems.Add(miGroupInstanceAffectIdentity);
                ManagerMenuItems.Add(miAllHostAreUniqueInGroup);
                // Created here so the isolate marker in the command loop below can use it.
                _isolateController = new IdenticalFrameHostIsolateCommands(_elementViewController);
                ManagerMenuItems.Add(new Separator());
            }

            // Provider commands are added in their given order, and two reserved names act as
            // markers instead of real commands.
            foreach (var command in commandProvider.Commands)
            {
                // The separator marker adds a Separator and no MenuItem.
                if (command.Name == "--Separator--")
                {
                    ManagerMenuItems.Add(new Separator());
                    continue;
                }

                // The isolate marker expands into the command items returned for
                // _isolateController, and each is added like a normal command. That controller is
                // null when ShowOtherMenus is false.
                if (command.Name == "--IsolateFrameHost--")
                {
                    FramingAssembliesCommandProvider.SetIsolateController(_isolateController).ForEach(
                        (x) => AddMenuItem(x, defaultThickness, widthBinding));
                    continue;
                }


                AddMenuItem(command, defaultThickness, widthBinding);
            }


            // After the provider commands, a separator and the two show-assembly entries are
            // appended.
            if (commandProvider.ShowOtherMenus)
            {
                var miShowMainAssembly = new MenuItem();
                miShowMainAssembly.Name = "cShowMainAssembly";
                miShowMainAssembly.Header = Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                    "cShowPrimaryAssembly");
                miShowMainAssembly.ToolTip = new CustomTooltip(
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cShowPrimaryAssembly"),
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cShowPrimaryAssemblyTooltip"));
                miShowMainAssembly.Click += miShowMainAssembly_Click;

                var miShowMainAndSecondaryAssembly = new MenuItem();
                miShowMainAndSecondaryAssembly.Name = "cShowMainAndSecondaryAssembly";
                miShowMainAndSecondaryAssembly.Header =
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cShowMainAndSecondaryAssembly");
                miShowMainAndSecondaryAssembly.ToolTip = new CustomTooltip(
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cShowMainAndSecondaryAssembly"),
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cShowMainAndSecondaryAssemblyTooltip"));
                miShowMainAndSecondaryAssembly.Click += miShowMainAndSecondaryAssembly_Click;

                var miIsolateSelectedAssemblies = new MenuItem();
                miIsolateSelectedAssemblies.Name = "cIsolateSelectedAssemblies";
                miIsolateSelectedAssemblies.Header =
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cIsolateSelectedAssemblies");
                miIsolateSelectedAssemblies.ToolTip = new CustomTooltip(
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cIsolateSelectedAssemblies"),
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cIsolateSelectedAssembliesTooltip"));
                miIsolateSelectedAssemblies.Padding = defaultThickness;
                miIsolateSelectedAssemblies.SetBinding(MenuItem.WidthProperty, widthBinding);
                miIsolateSelectedAssemblies.Click += miIsolateSelectedAssemblies_Click;

                var miUnhideAssemblies = new MenuItem();
                miUnhideAssemblies.Name = "cUnhideAssemblies";
                miUnhideAssemblies.Header =
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("cUnhideAssemblies");
                miUnhideAssemblies.ToolTip = new CustomTooltip(
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("cUnhideAssemblies"),
                    Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString(
                        "cUnhideAssembliesTooltip"));
                miUnhideAssemblies.Padding = defaultThickness;
                miUnhideAssemblies.SetBinding(MenuItem.WidthProperty, widthBinding);
                miUnhideAssemblies.Click += miUnhideAssemblies_Click;


                ManagerMenuItems.Add(new Separator());
                ManagerMenuItems.Add(miShowMainAssembly);
                ManagerMenuItems.Add(miShowMainAndSecondaryAssembly);
            }


            _loaded = true;
        }

        /// <summary>
        /// Creates a MenuItem named and labelled from the command, with a CustomTooltip built from
        /// its display name and tooltip text.
        /// </summary>
        private void AddMenuItem(ActionCommandItem command, Thickness defaultThickness, Binding widthBinding)
        {
            var mi = new MenuItem();
            mi.Name = command.Name;
            mi.Header = command.DisplayName;
            mi.ToolTip = new CustomTooltip(command.DisplayName,
                command.Tooltip);
            // The lambda captures this command, so each item launches its own callback.
            mi.Click += (s, e) => { LaunchCommand(command.CommandActionCallback); };
            ManagerMenuItems.Add(mi);
        }

        /// <summary>
        /// Runs a command callback through TaskExecutor under ModelessDomainName. A null callback
        /// returns at once and leaves the window enabled. Otherwise the window is disabled until
        /// the callback finishes, and the finally block re-enables it even when the callback
        /// throws.
        /// </summary>
        private void LaunchCommand(
            Action<UIDocument> command)
        {
            if (command == null)
                return;

            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                try
                {
                    // ActiveUiDocument is read when the task runs, not when the item was clicked.
                    command(_docH.ActiveUiDocument);
                }
                finally
                {
                    IsEnabled = true;
                }
            }, ModelessDomainName);
        }

        /// <summary>
        /// Disables the window and queues miShowMainAssembly_Task, which re-enables it; the
        /// show-main-and-secondary handler follows the same pattern.
        /// </summary>
        private void miShowMainAssembly_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModless(() => { miShowMainAssembly_Task(sender, e); }, ModelessDomainName);
        }

        /// <summary>
        /// Shows and selects the primary assembly for the first assembly returned by
        /// GetSelectedAssembliesOrPrompt, and ignores any further assemblies in the list. A null or
        /// empty list ends silently, while a non-empty list with no primary assembly found shows a
        /// warning.
        /// </summary>
        private void miShowMainAssembly_Task(object sender, RoutedEventArgs e)
        {
            try
            {
                var aStd = FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_docH.ActiveUiDocument,
                    Ac.Mui.Localization.GetString("messageSlectAssemblyToUpdate"));
                if (!CollectionUtils.IsNullOrEmptyIList(aStd))
                {
                    // The primary assembly is resolved by passing GetMainAssemblieByOwningViews as
                    // the lookup function.
                    var mainAssemblyAndCopies = new MainAssemblyAndCopies(aStd.FirstOrDefault(),
                        FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);
                    if (mainAssemblyAndCopies != null && mainAssemblyAndCopies.MainAssemblie != null)
                    {
                        ViewUtils.ShowAndSelectElement(mainAssemblyAndCopies.MainAssemblie);
                    }
                    else
                        MessageBox.ShowMessage(Ac.Mui.Localization.GetString("messagePrimaryAssemblyWasNotFound"),
                            System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch
            {
            }

            // Re-enabling sits after the try/catch, so the window is enabled again even when the
            // lookup throws.
            IsEnabled = true;
        }

        private void miShowMainAndSecondaryAssembly_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModless(() => { miShowMainAndSecondaryAssembly_Task(sender, e); },
                ModelessDomainName);
        }

        /// <summary>
        /// Uses the same selection and lookup as miShowMainAssembly_Task, but shows and selects
        /// every assembly in AllAssembliesOfMainType. Nothing is shown and no message appears when
        /// that list is null or empty.
        /// </summary>
        private void miShowMainAndSecondaryAssembly_Task(object sender, RoutedEventArgs e)
        {
            try
            {
                var aStd = FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_docH.ActiveUiDocument,
                    Ac.Mui.Localization.GetString("messageSlectAssemblyToUpdate"));
                if (!CollectionUtils.IsNullOrEmptyIList(aStd))
                {
                    var mainAssemblyAndCopies = new MainAssemblyAndCopies(aStd.FirstOrDefault(),
                        FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);
                    if (mainAssemblyAndCopies != null &&
                        !CollectionUtils.IsNullOrEmptyIList(mainAssemblyAndCopies.AllAssembliesOfMainType))
                    {
                        ViewUtils.ShowAndSelectElements(
                            mainAssemblyAndCopies.AllAssembliesOfMainType.Cast<Element>().ToList());
                    }
                }
            }
            catch
            {
            }

            IsEnabled = true;
        }

        /// <summary>
        /// Unlike the show handlers, this one uses the external-event variant of TaskExecutor.
        /// </summary>
        private void miIsolateSelectedAssemblies_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModlessWithExternalEvent(() => { miIsolateSelectedAssemblies_Task(sender, e); },
                ModelessDomainName);
        }

        /// <summary>
        /// Isolates every returned assembly together with its members. The selection is cleared
        /// first, then each assembly's members and the assembly itself are gathered into one list
        /// that is passed to InitIsolateElements.
        /// </summary>
        private void miIsolateSelectedAssemblies_Task(object sender, RoutedEventArgs e)
        {
            try
            {
                var aStd = FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_docH.ActiveUiDocument,
                    Ac.Mui.Localization.GetString("messageSlectAssemblyToUpdate"));
                if (!CollectionUtils.IsNullOrEmptyIList(aStd))
                {
                    _docH.ActiveUiDocument.ClearSelection();
                    var els = new List<Element>();
                    foreach (var assemblyInstance in aStd)
                    {
                        // A failure on one assembly is skipped, so the remaining assemblies are
                        // still gathered.
                        try
                        {
                            var members = assemblyInstance.GetMembers();
                            if (!CollectionUtils.IsNullOrEmptyIList(members)) els.AddRange(members);
                            // The assembly instance is added after its members, unless an element
                            // with the same Id is already in the list.
                            if (!els.Any(x => x.Id == assemblyInstance.Id)) els.Add(assemblyInstance);
                        }
                        catch
                        {
                        }
                    }

                    _elementViewController.InitIsolateElements(els);
                }
            }
            catch
            {
            }

            IsEnabled = true;
        }

        private void miUnhideAssemblies_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            TaskExecutor.ExecuteTaskModalOrModlessWithExternalEvent(() => { miUnhideAssemblies_Task(sender, e); },
                ModelessDomainName);
        }

        /// <summary>
        /// Unhides through the view controller's task-based path and re-enables the window even if
        /// that call throws.
        /// </summary>
        private void miUnhideAssemblies_Task(object sender, RoutedEventArgs e)
        {
            try
            {
                _elementViewController.UnhideHiddenElementsWithTask();
            }
            catch
            {
            }

            IsEnabled = true;
        }

        /// <summary>
        /// Saves the three option flags from GLOBAL_SETTINGS into the ToolSettings config, persists
        /// it, and then unhides hidden elements. The names differ between the two sides, so
        /// ModelGroupTypeAffectFrameHostIdentity maps to ModelGroupsAffectsFrameHostIdentity. Both
        /// steps share one try block, so an exception while persisting also skips the unhide, and
        /// the close itself is never cancelled.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var config = DataClasses.DefaultConfig.ViewModel.ToolSettings.GetConfig();
                config.ModelGroupsAffectsFrameHostIdentity = GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity;
                config.ModelGroupsInstanceAffectsFrameHostIdentity =
                    GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity;

                config.AllHostAreUniqueInGroup = GLOBAL_SETTINGS.AllHostAreUniqueInGroup;


                config.Persist();
                DocumentIsAboutToChange(false);
            }
            catch
            {
            }
        }
    }
}

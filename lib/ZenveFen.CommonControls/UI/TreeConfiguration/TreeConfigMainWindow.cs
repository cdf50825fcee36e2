using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace ZenveFen.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration tree window: on top the configuration combo box with Save As, Save,
    /// Rename and Delete (their configuration manager handles them); on the left the nodes of the
    /// bound view model, on the right the tabs of the node selected (each shown by the template of
    /// the window's resources keyed by the tab's TAG); below OK, Cancel and Help. OK saves the
    /// configuration first when SaveConfigToDiskOnOkClick is set.
    /// </summary>
    public class TreeConfigMainWindow : Window
    {
        public readonly Label labelConfiguration = new Label { Content = "Configuration:", VerticalAlignment = VerticalAlignment.Center };
        public readonly ComboBox cbConfigsA = new ComboBox { MinWidth = 220, Margin = new Thickness(2) };
        public readonly Button btSaveAsA = new Button { Content = "Save As", Margin = new Thickness(2), Padding = new Thickness(8, 2, 8, 2) };
        public readonly Button btSaveA = new Button { Content = "Save", Margin = new Thickness(2), Padding = new Thickness(8, 2, 8, 2) };
        public readonly Button btRenameA = new Button { Content = "Rename", Margin = new Thickness(2), Padding = new Thickness(8, 2, 8, 2) };
        public readonly Button btDeleteA = new Button { Content = "Delete", Margin = new Thickness(2), Padding = new Thickness(8, 2, 8, 2) };
        public readonly ListBox listBox = new ListBox { DisplayMemberPath = nameof(TreeViewNodeProvider.DisplayName) };
        public readonly TabControl tc = new TabControl();
        public readonly Grid grid = new Grid();
        public readonly GridSplitter GridSplitter = new GridSplitter { Width = 4, HorizontalAlignment = HorizontalAlignment.Stretch };
        public readonly Button buttonOk = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };

        public TreeConfigMainWindow()
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(220) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.SetColumn(listBox, 0);
            Grid.SetColumn(GridSplitter, 1);
            Grid.SetColumn(tc, 2);
            grid.Children.Add(listBox);
            grid.Children.Add(GridSplitter);
            grid.Children.Add(tc);

            tc.DisplayMemberPath = nameof(ITreeViewTabProvider.DisplayName);
            tc.ContentTemplateSelector = new TabTemplateSelector(this);
            listBox.SelectionChanged += (s, e) => ShowNode(listBox.SelectedItem as TreeViewNodeProvider);

            var top = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            foreach (UIElement element in new UIElement[] { labelConfiguration, cbConfigsA, btSaveAsA, btSaveA, btRenameA, btDeleteA }) top.Children.Add(element);

            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            var help = new Button { Content = "Help", MinWidth = 75, Margin = new Thickness(4) };
            buttonOk.Click += (s, e) => OnOk();
            help.Click += (s, e) => ShowHelp();
            var bottom = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (UIElement element in new UIElement[] { help, buttonOk, cancel }) bottom.Children.Add(element);

            var layout = new DockPanel();
            DockPanel.SetDock(top, Dock.Top);
            DockPanel.SetDock(bottom, Dock.Bottom);
            layout.Children.Add(top);
            layout.Children.Add(bottom);
            layout.Children.Add(grid);
            Content = layout;
        }

        /// <summary>The document that the configurations are for, kept for the window's templates.</summary>
        public object DocHolder { get; set; }

        /// <summary>Which fields the templates show, of the window or of the node selected.</summary>
        public object VisibilitySettings { get; set; }

        /// <summary>The data of the node selected.</summary>
        public object NodeData { get; set; }

        public string HelpUrl { get; set; }

        public bool SaveConfigToDiskOnOkClick { get; set; } = true;

        /// <summary>The view model of the configuration shown.</summary>
        public TreeWindowVM Nodes { get; private set; }

        /// <summary>Saves the configuration shown; handed on by the shower from its configuration manager.</summary>
        internal Action SaveConfig { get; set; }

        /// <summary>Shows the configuration: its visible nodes, the one at the same place as before selected.</summary>
        public void BindCurrentConfig(TreeWindowVM configuration)
        {
            int selected = Math.Max(listBox.SelectedIndex, 0);
            Nodes = configuration;
            DataContext = configuration;
            var nodes = configuration?.TreeNodes.Where(x => x.IsVisible).ToList();
            listBox.ItemsSource = nodes;
            if (nodes != null && nodes.Count > 0) listBox.SelectedIndex = Math.Min(selected, nodes.Count - 1);
        }

        private void ShowNode(TreeViewNodeProvider node)
        {
            NodeData = node?.Data;
            if (node?.VisibilitySettings != null) VisibilitySettings = node.VisibilitySettings;
            var tabs = node?.TabsProvider.Where(x => !(x is TreeViewTabProviderBase tab) || tab.IsVisible).ToList();
            tc.ItemsSource = tabs;
            if (tabs != null && tabs.Count > 0) tc.SelectedIndex = 0;
        }

        private void OnOk()
        {
            if (SaveConfigToDiskOnOkClick) SaveConfig?.Invoke();
            try
            {
                DialogResult = true;
            }
            catch (InvalidOperationException)
            {
                // Shown without ShowDialog: there is no result to give.
                Close();
            }
        }

        private void ShowHelp()
        {
            if (!string.IsNullOrWhiteSpace(HelpUrl))
            {
                try { System.Diagnostics.Process.Start(HelpUrl); } catch (Win32Exception) { }
            }
        }

        /// <summary>Chooses the template of a tab by its TAG from the window's resources.</summary>
        private class TabTemplateSelector : DataTemplateSelector
        {
            private readonly FrameworkElement _window;

            public TabTemplateSelector(FrameworkElement window)
            {
                _window = window;
            }

            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                return item is ITreeViewTabProvider tab && tab.TAG != null ? _window.TryFindResource(tab.TAG) as DataTemplate : null;
            }
        }
    }
}

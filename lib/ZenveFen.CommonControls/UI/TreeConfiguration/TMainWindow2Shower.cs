using System.Collections.Generic;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Opens a tree configuration window once: the key names the window, and while a window of
    /// that key is open, a new shower brings it to the front (WasAlreadyOpened) instead of making
    /// another. The caller sets up a new window (its config manager, templates, size) and shows it.
    /// </summary>
    public class TMainWindow2Shower<T> where T : TreeWindowVM
    {
        private static readonly Dictionary<string, TreeConfigMainWindow> OpenWindows = new Dictionary<string, TreeConfigMainWindow>();

        public TMainWindow2Shower(string formName, bool saveConfigToDiskOnOkClick = true)
        {
            lock (OpenWindows)
            {
                if (OpenWindows.TryGetValue(formName, out var open))
                {
                    Form = open;
                    WasAlreadyOpened = true;
                    open.Activate();
                    return;
                }
                Form = new TreeConfigMainWindow { SaveConfigToDiskOnOkClick = saveConfigToDiskOnOkClick };
                OpenWindows[formName] = Form;
            }
            Form.Closed += (sender, e) =>
            {
                lock (OpenWindows) OpenWindows.Remove(formName);
            };
        }

        public TreeConfigMainWindow Form { get; }

        public bool WasAlreadyOpened { get; set; }

        /// <summary>
        /// For a configuration of one node: selects it and collapses the node list, so that its tabs
        /// fill the window; the splitter is disabled so that the list cannot be dragged open.
        /// </summary>
        public void HideTreeView()
        {
            Form.listBox.SelectedIndex = 0;
            Form.grid.ColumnDefinitions[0].Width = new System.Windows.GridLength(0);
            Form.GridSplitter.IsEnabled = false;
        }

        private IConfigManagerVM<T> _configManager;

        /// <summary>The manager of the window's configurations; the window's OK saves through it.</summary>
        public IConfigManagerVM<T> ConfigManager
        {
            get => _configManager;
            set
            {
                _configManager = value;
                Form.SaveConfig = value == null ? (System.Action)null : value.SaveAndSetDefaultConfig;
            }
        }
    }
}

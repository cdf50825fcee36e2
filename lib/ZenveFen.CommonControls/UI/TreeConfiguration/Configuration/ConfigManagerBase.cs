using Autodesk.Revit.DB;
using System.Windows.Controls;

namespace ZenveFen.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// The base of the managers of a configuration tree window: the window, the document, the
    /// configuration combo box, the name of the default configuration, and the folder whose
    /// "&lt;name&gt;.xml" files hold the configurations.
    /// </summary>
    public class ConfigManagerBase
    {
        public TreeConfigMainWindow _form;
        public Document _doc;
        public ComboBox cbConfigs;
        public string _defaultConfigName = "";

        public ConfigManagerBase(Document doc, TreeConfigMainWindow form)
        {
            _doc = doc;
            _form = form;
        }

        public string PathToConfigs { get; set; }

        /// <summary>
        /// Deletes the file of the configuration of that name; a failure is ignored.
        /// </summary>
        public void DeleteFile(string fileName)
        {
            try
            {
                System.IO.File.Delete(System.IO.Path.Combine(PathToConfigs, fileName) + ".xml");
            }
            catch { }
        }
    }
}

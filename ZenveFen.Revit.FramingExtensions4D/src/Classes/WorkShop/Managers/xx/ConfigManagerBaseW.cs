
/*
 * Holds a Revit document, a main window, a combo box and a configuration folder path, and deletes
 * a named configuration file from that folder while swallowing any failure. The second class holds
 * one dynamic-update flag. Get reads it from an XML file in application data and falls back to a
 * fresh instance. Persist writes it back and then passes it to the global dynamic-settings object,
 * if that object exists.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Controls;

using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Utilities.AppDomainUtils;
using MainWindow = ZenveFen.Revit.FramingExtensions4D.Forms.MainWindow;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    public class ConfigManagerBaseW 
    {
        public MainWindow _form;
        public Document _doc;
        public ComboBox cbConfigs;
        string _pathToConfigs = null;

        public string _defaultConfigName = "";

        public ConfigManagerBaseW(Document doc, MainWindow form)
        {
            _doc = doc;
            _form = form;
        }

        public string PathToConfigs
        {
            get
            {
                return _pathToConfigs;
            }
            set
            {
                _pathToConfigs = value;
            }
        }

        public void DeleteFile(string fileName)
        {
            try
            {
                // The name is passed without an extension: folder Cfg and name Walls give
                // Cfg\Walls.xml. If PathToConfigs was never set, Path.Combine throws on the null
                // and the catch turns the call into a no-op.
                string fullName = System.IO.Path.Combine(PathToConfigs, fileName) + ".xml";
                ApplicationData.DeleteFileByFullPath(fullName);
            }
            catch { }
        }

 
    }

    public class AssembliesDynamicUpateSettings
    {
        private static readonly string _fileName = "AssembliesDynamicUpateSettings.xml";
        bool _enableDynamicUpdate;

        public bool EnableDynamicUpdate
        {
            get
            {
                return _enableDynamicUpdate;
            }
            set
            {
                _enableDynamicUpdate = value;
            }
        }
        public static AssembliesDynamicUpateSettings Get()
        {
            try
            {
                // The as-cast yields null when the file holds another type, and the catch covers a
                // missing or unreadable file, so both fall through to a default instance with
                // EnableDynamicUpdate false.
                var cfg = ZenveFen.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(AssembliesDynamicUpateSettings), _fileName) as AssembliesDynamicUpateSettings;
                if (cfg != null)
                {
                    return cfg;
                }
            }
            catch { }
            return new AssembliesDynamicUpateSettings();
        }
        public void Persist() 
        {
            try
            {
                ApplicationData.SerializeXml(this, _fileName);
                // New values reach the running dynamic-settings object only after the save
                // succeeds; if SerializeXml throws, ApplyDynamicSettings is skipped.
                if (GLOBAL_STATE.SMART_ASSEMBLIES_DYNAMIC_SETTINGS != null) {
                    GLOBAL_STATE.SMART_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(this);
                }
            }
            catch { }
        }
    }

   
}

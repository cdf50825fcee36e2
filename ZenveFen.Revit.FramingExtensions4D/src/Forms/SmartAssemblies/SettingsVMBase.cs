/*
 * Base view model for a named configuration that saves itself as XML into the dimensioning
 * configuration folder from GLOBAL_PARAMETERS. Each instance gets a new GUID string when
 * constructed, and the GUID setter can replace it. The GUID and ConfigurationName setters raise no
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class SettingsVMBase : INotifyPropertyChanged
    {
        private string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }
        private string _configurationName = "";
        public String ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        /// <summary>
        /// The folder is created if missing. The file is named after the name argument, or after
        /// ConfigurationName when the argument is blank. For example, ConfigurationName "Walls"
        /// with no argument writes Walls.xml. Exceptions are swallowed, so a failed save is silent.
        /// </summary>
        public void Persist(string name = "")
        {
            try
            {
                var path = GLOBAL_PARAMETERS.GetDimensioningConfigPath();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                if (string.IsNullOrWhiteSpace(name))
                {
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
                }
                else
                {
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, name + ".xml"));
                }
            }
            catch { }
        }
    }
}

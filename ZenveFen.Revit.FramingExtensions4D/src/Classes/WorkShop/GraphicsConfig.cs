/*
 * Holds three view settings (discipline, display style and a dimension switch) and keeps them in
 * an XML file under the application data folder. GetConfig loads a saved copy or falls back to
 * defaults, and SetView applies the discipline and display style to a Revit view. The object
 * remembers which file it came from, so a later Persist writes back to that same file. Only
 * DimensionFrameAndSheeting raises PropertyChanged; the other setters assign silently.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Resources.ML;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ZenveFen.Utilities;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class GraphicsConfig : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Target file for Persist. GetConfig overwrites it with the name it loaded from, so the
        /// default name is only used by objects created with the constructor.
        /// </summary>
        private string _configFileName = "GraphicsConfig.xml";
     
        /// <summary>
        /// All three settings start true. A config built after a failed load gets these values:
        /// structural discipline, shaded display style and dimensioning on.
        /// </summary>
        private bool _structuralDiscipline=true;
        private bool _shadedDisplayStyle=true;
        private bool _dimensionFrameAndSheeting = true;
        public bool StructuralDiscipline
        {
            get
            {
                return _structuralDiscipline;
            }
            set
            {
                _structuralDiscipline = value;
            }
        }
        public bool ShadedDisplayStyle
        {
            get
            {
                return _shadedDisplayStyle;
            }
            set
            {
                _shadedDisplayStyle = value;
            }
        }
        public bool DimensionFrameAndSheeting
        {
            get
            {
                return _dimensionFrameAndSheeting;
            }
            set
            {
                _dimensionFrameAndSheeting = value;
                // Notifies bound UI so it refreshes. StructuralDiscipline and ShadedDisplayStyle
                // do not notify, so code changes to them are not seen by bindings until the UI
                // reads them again.
                OnPropertyChanged("DimensionFrameAndSheeting");
            }
        }

        /// <summary>
        /// Defaults to false and is not raised through PropertyChanged.
        /// </summary>
        private bool __dimensionFrameAndSheetingVisible;
        public bool DimensionFrameAndSheetingVisible
        {
            get { return __dimensionFrameAndSheetingVisible; }
            set
            {
                __dimensionFrameAndSheetingVisible = value;
            }
        }

        public GraphicsConfig()
        {
        }

        /// <summary>
        /// Serializes the whole object under _configFileName. Any exception is caught and dropped,
        /// so the caller gets no signal that the save failed.
        /// </summary>
        public void Persist()
        {
            try
            {
                AppDomainUtils.ApplicationData.SerializeXml(this, _configFileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Always returns a config. If deserialization throws or gives null (for example the file
        /// is missing), it returns a new default one. In both cases the name is recorded, so a
        /// later Persist on the result writes to xmlName.
        /// </summary>
        public static GraphicsConfig GetConfig(string xmlName)
        {
            try
            {
                var xmlConfig =
                    AppDomainUtils.ApplicationData.DeserializeXml(typeof(GraphicsConfig), xmlName) as GraphicsConfig;

                if (xmlConfig != null)
                {
                    // Set explicitly because the private file name field is not restored by
                    // deserialization here. It ties the loaded object back to its source file.
                    xmlConfig._configFileName = xmlName;
                    return xmlConfig;
                }
            }
            catch
            {
            }

            var nCfg = new GraphicsConfig();
            nCfg._configFileName = xmlName;

            return nCfg;
        }

        /// <summary>
        /// Setting either property needs an open Revit transaction on the view's document. Each
        /// property sits in its own try, so a failure on discipline still lets the display style be
        /// set. Nothing changes when v is null or when the view reports it cannot be modified.
        /// </summary>
        public void SetView(View v)
        {
            try
            {
                if (v != null)
                {
                    try
                    {
                        if (v.CanModifyViewDiscipline())
                        {
                            // true gives Structural; false gives Architectural. No other
                            // discipline is ever chosen.
                            if (StructuralDiscipline)
                            {
                                v.Discipline = ViewDiscipline.Structural;
                            }
                            else
                            {
                                v.Discipline = ViewDiscipline.Architectural;
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (v.CanModifyDisplayStyle())
                        {
                            // true gives ShadingWithEdges; false gives HLR.
                            if (ShadedDisplayStyle)
                            {
                                v.DisplayStyle = DisplayStyle.ShadingWithEdges;
                            }
                            else
                            {
                                v.DisplayStyle = DisplayStyle.HLR;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        #region implementation of INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Copied to a local so a subscriber removed between the null check and the call cannot
            // cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}

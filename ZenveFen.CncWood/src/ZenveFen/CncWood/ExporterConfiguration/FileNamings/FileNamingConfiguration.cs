/*
 * Holds the file-naming settings for an export: a naming rule and a split-by parameter GUID
 * string, both written by XmlSerializer, next to view models that are excluded from serialization.
 * It also supplies a provider that builds the list of element name sources. The view-model
 * properties raise change notification through SetProperty. The plain GUID property does not.
 */
using System.Xml.Serialization;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.WPFStyles.Base;
using System.Collections.Generic;
using ZenveFen.CncUtils.Model.FileNamimg.Providers;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.BimCore.Models.NamingPartInfo;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.ExporterConfiguration.FileNamings
{
    public class FileNamingConfiguration : BindableBase
    {
        /// <summary>
        /// Only this rule and SplitByParameterGuid are serialized. The XmlIgnore members must be
        /// rebuilt after loading.
        /// </summary>
        public NamingRuleByParameter FileNamingByParams { get; set; } = new NamingRuleByParameter();

        [XmlIgnore]
        private ListViewItemSelectionViewModel<NamingPartParamInfo> _fileNamingByParamsVM;

        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> FileNamingByParamsVM
        {
            get { return _fileNamingByParamsVM; }
            set
            {
                SetProperty(ref _fileNamingByParamsVM, value);
            }
        }
        [XmlIgnore]
        public ParamInfo SplitByParamInfo { get; set; }

        
        /// <summary>
        /// This default GUID string is used until a saved value replaces it. Its setter raises no
        /// change notification.
        /// </summary>
        private string _splitByParameterGuid = "991A5130-B7CD-4786-A564-9889F85808DD";
        
        public string SplitByParameterGuid 
        { 
            get { return _splitByParameterGuid; } 
            set 
            { 
                _splitByParameterGuid = value; 
            } 
        }

        [XmlIgnore]
        private ComboBoxViewModel<ParamInfo> _splitByParameterVM;

        [XmlIgnore]
        public ComboBoxViewModel<ParamInfo> SplitByParameterVM
        {
            get { return _splitByParameterVM; }
            set
            {
                SetProperty(ref _splitByParameterVM, value);
            }
        }
    }

    /// <summary>
    /// Provide builds a new list on every call, always in the same order: empty, category, project
    /// name, project number.
    /// </summary>
    public class NamePrefixesProviderCnc : IProvider<List<INameProvider<Element>>>
    {
        public List<INameProvider<Element>> Provide()
        {
            return new List<INameProvider<Element>>
            {
                new EmptyNameProvider(),
                new CategoryNameProvider(),
                new ProjectNameProvider(),
                new ProjectNumberProvider()
            };
        }
    }
}

/*
 * Stores the selected CNC machine type and builds the XML repository that persists it.
 * ConstructRepository resolves the file name through ApplicationData, then gives an XmlFullReader
 * for that path and a DefaultSettingsFactory to an XmlFileRepository. A settings object made by
 * its constructor or by the factory starts with a CncSelectedMachine set to LLCFlex.
 */
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Repository.Data.Xml.Implemantations;
using ZenveFen.Repository.Data.Xml.Interfaces;
using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.CncWood.ExporterConfiguration.CncMachineSelection
{
    public class CncTypeSelectionSettings
    {
        public CncSelectedMachine CncMachineSettings { get; set; }

        public CncTypeSelectionSettings()
        {
            // Creating the nested object here means CncMachineSettings is not null on a new
            // instance.
            CncMachineSettings = new CncSelectedMachine();
        }

        public static IRepository<CncTypeSelectionSettings> ConstructRepository()
        {
            var path = ApplicationData.GetFileName(@"CncMachineSelectionSettings.xml", false);
            IXmlReader<CncTypeSelectionSettings> xmlReader = new XmlFullReader<CncTypeSelectionSettings>(path);
            // The factory builds a plain new instance, so any default it supplies carries the
            // LLCFlex machine type.
            IFactory<CncTypeSelectionSettings> factory = new DefaultSettingsFactory();
            return new XmlFileRepository<CncTypeSelectionSettings>(path, xmlReader, factory);
        }
    }

    public class DefaultSettingsFactory : IFactory<CncTypeSelectionSettings>
    {
        public CncTypeSelectionSettings Construct()
        {
            return new CncTypeSelectionSettings();
        }
    }

    public class CncSelectedMachine
    {
        /// <summary>
        /// LLCFlex is the value on any instance whose machine type is never assigned.
        /// </summary>
        public CncType CncMachine { get; set; } = CncType.LLCFlex;

    }
}

/*
 * Combines the XML configuration base, configuration and validity interfaces with a material type
 * and a Persist method that saves frame configuration data.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    using ZenveFen.Repository.Configuration;
    using ZenveFen.Repository.Configuration.Interfaces;
    using Autodesk.Revit.DB.Structure;

    /// <summary>
    /// Because T is marked out, this interface can be used where one with a base type of T is
    /// expected.
    /// </summary>
    public interface IXmlConfigurationBaseWithConfigurationData<out T> : IXmlConfigurationBase, IConfiguration,
        IXmlConfigurationValid
    {
        /// <summary>
        /// If omitted, the name defaults to empty and getPerisitedItemBack to false.
        /// </summary>
        T Persist(FrameConfigurationData confData, string name = "", bool getPerisitedItemBack = false);

        StructuralMaterialType MeterialType { get; set; }
    }
}

/*
 * Defines what is persisted on an element after a part split, the applied configuration's name and
 * GUID plus the full configuration, and a provider that reads, writes and deletes that data
 * through the schema defined here.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Common;
using ZenveFen.ElementUtils.PersistanceUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class PartSplitInfo
    {
        public ConfigurationNameAndGuid AppliedSplitConfiguration { get; set; }
        public PartOrSheathingConfiguration Configuration { get; set; }
    }

    public class PartSplitInfoSchemaProvider: IProvider<GeneralElementSchema<PartSplitInfo>>
    {

        public GeneralElementSchema<PartSplitInfo> Provide()
        {
            // The GUID and names passed here define the stored schema; PartSplitInfoProvider reads
            // and writes only through it.
            return new GeneralElementSchema<PartSplitInfo>(
                new System.Guid("840F8810-2C66-4AA4-A34E-34189FE033EE"), 
                "Tools4Revit_Sheating_Panleling_Schema",
                "Entity for persisting splited part information",
                "SheathingPanelingPartInformation");

        }
    }

    public class PartSplitInfoProvider: InfoFromExtendedDataSchemaProvider<PartSplitInfo>, IValueSetter<Element, PartSplitInfo>
    {


        public PartSplitInfoProvider() : base(new PartSplitInfoSchemaProvider())
        {
           
        }

        /// <summary>
        /// Returns true whether or not anything was saved; with no schema provider nothing is
        /// written.
        /// </summary>
        public bool SetValue(Element element, PartSplitInfo info)
        {

            PersistanceSchemaProvider?.Provide().SaveInfo(element,info);

            return true;
        }

        /// <summary>
        /// Returns true in every case; with no schema provider nothing is deleted.
        /// </summary>
        public bool ClearPersistedData(Element element)
        {
            PersistanceSchemaProvider?.Provide().DeleteAllFrom(element);

            return true;
        }
    }
}

/*
 * Holds the rebar dimensioning settings used in assembly views, one section for each way the bars
 * can appear in a view. It also carries the list of smart dimensions configurations a section can
 * choose from. The sections are XML-serialized with the object. The configuration list is not
 * serialized, so SetAllTemplates has to fill it in again after loading or editing. GetCopy
 * produces independent sections but shares that list.
 */
using System.Collections.Generic;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// The dimensioning of rebars in assembly views, by kind of view of the bars, with the smart
    /// dimensions configurations that can be chosen for them.
    /// </summary>
    public class AllowRebars
    {
        /// <summary>
        /// Each section starts as a new default instance, so it is not null on a freshly built
        /// object.
        /// </summary>
        public RebarsBarDimensioningSettings ParallelToViewPlane { get; set; } = new RebarsBarDimensioningSettings();

        public RebarsBarDimensioningSettings PerpendicularToViewPlane { get; set; } = new RebarsBarDimensioningSettings();

        public RebarsBarDimensioningSettings ParallelBarSetsInView { get; set; } = new RebarsBarDimensioningSettings();

        /// <summary>
        /// This section has its own type, which has its own GetCopy.
        /// </summary>
        public RebarsStraightBarDimensioningSettings SingleBarInView { get; set; } = new RebarsStraightBarDimensioningSettings();

        public RebarsBarDimensioningSettings CommonDimensioningInView { get; set; } = new RebarsBarDimensioningSettings();

        /// <summary>
        /// Excluded from XML, so a deserialized object has an empty list until SetAllTemplates is
        /// called.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<DisplayModel<ConfigurationNameAndGuid>> AvailableSmartDimensionsConfigurations { get; private set; } = new List<DisplayModel<ConfigurationNameAndGuid>>();

        public void SetAllTemplates(List<DisplayModel<ConfigurationNameAndGuid>> smartDimensionsConfigurations)
        {
            // A null argument becomes an empty list, so the property is never null.
            AvailableSmartDimensionsConfigurations = smartDimensionsConfigurations ?? new List<DisplayModel<ConfigurationNameAndGuid>>();
        }

        /// <summary>
        /// A copy whose sections are copies too.
        /// </summary>
        public AllowRebars GetCopy()
        {
            // Three of the bar-set sections are cloned through an XML round trip, SingleBarInView
            // uses its own copy method, and the configuration list is assigned by reference. An
            // XML clone would drop that list, because the property is ignored for XML.
            return new AllowRebars
            {
                ParallelToViewPlane = ZenveFen.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(ParallelToViewPlane),
                PerpendicularToViewPlane = ZenveFen.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(PerpendicularToViewPlane),
                ParallelBarSetsInView = ZenveFen.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(ParallelBarSetsInView),
                SingleBarInView = SingleBarInView.GetCopy(),
                CommonDimensioningInView = ZenveFen.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(CommonDimensioningInView),
                AvailableSmartDimensionsConfigurations = AvailableSmartDimensionsConfigurations
            };
        }
    }
}

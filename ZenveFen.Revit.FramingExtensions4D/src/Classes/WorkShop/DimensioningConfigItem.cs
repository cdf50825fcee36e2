using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The dimensioning configuration that an assembly view item dimensions its view with, by its
    /// GUID and name ("-1" for none), and the configurations the settings offer for it.
    /// </summary>
    public partial class DimensioningConfigItem
    {
        public const string NoneGuid = "-1";

        public GuidAndName DimensioningGUID { get; set; } = new GuidAndName(NoneGuid, "-- None --");

        /// <summary>
        /// The configurations offered (not stored).
        /// </summary>
        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get; set; } = new List<GuidAndName>();

        /// <summary>
        /// Takes the configurations offered; the chosen one takes the current name of the offered
        /// configuration with its GUID, or, when none has it, of the one with its name; a choice
        /// that is offered under neither becomes none.
        /// </summary>
        public void SetAllTemplates(List<GuidAndName> allTemplates)
        {
            AllTemplates = allTemplates ?? new List<GuidAndName>();
            if (DimensioningGUID == null || DimensioningGUID.GUID == NoneGuid || AllTemplates.Count == 0)
            {
                return;
            }

            var offered = AllTemplates.FirstOrDefault(x => x.GUID == DimensioningGUID.GUID)
                          ?? AllTemplates.FirstOrDefault(x => x.Name == DimensioningGUID.Name);
            DimensioningGUID = offered != null
                ? new GuidAndName(offered.GUID, offered.Name)
                : AllTemplates.FirstOrDefault(x => x.GUID == NoneGuid) ?? new GuidAndName(NoneGuid, "-- None --");
        }
    }
}

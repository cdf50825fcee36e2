using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;

namespace ZenveFen.BimCore.Models.NamingPartInfo
{
    /// <summary>
    /// A part of a name made from a parameter: the parameter it reads, and the stored part (its
    /// parameter's Guid, prefix and suffix).
    /// </summary>
    public class NamingPartParamInfo
    {
        public NamingPartParamInfo(ParamInfo paramInfo)
        {
            P = paramInfo;
            Item = new NamingPart { Guid = paramInfo?.Guid };
        }

        public ParamInfo P { get; }

        public NamingPart Item { get; set; }

        public string Prefix
        {
            get { return Item?.Prefix; }
            set { if (Item != null) Item.Prefix = value; }
        }

        public string Suffix
        {
            get { return Item?.Suffix; }
            set { if (Item != null) Item.Suffix = value; }
        }
    }
}

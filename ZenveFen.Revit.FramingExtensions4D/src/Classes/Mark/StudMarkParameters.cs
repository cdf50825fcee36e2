using System.Collections.Generic;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The mark values of one kind of framing element (a stud type), with the frame host, layer and
    /// configuration kind they are written for.
    /// </summary>
    public class StudMarkParameters : MarkParameters
    {
        public StudMarkParameters()
        {
        }

        public StudMarkParameters(StudType studsType, MarkParameters markParameters)
            : base(markParameters.FramingMember, markParameters.FramingMemberDescription, markParameters.FramingMemberType,
                markParameters.FramingMemberMark, markParameters.CncConfiguration)
        {
            StudsType = studsType;
            FmWoodGrade = markParameters.FmWoodGrade;
        }

        public StudType StudsType { get; set; }

        /// <summary>The kind of host the tool frames (wall, floor, roof).</summary>
        public string Framing { get; set; } = "";

        /// <summary>The kind of layer the element stands in, as the layer's configuration names it.</summary>
        public string FramingLayer { get; set; } = "";

        /// <summary>The kind of layer the host type's layer configuration gives the layer.</summary>
        public string FrameHostLinkFramingType { get; set; } = "";

        public ConfigurationType ConfigurationType { get; set; }

        /// <summary>Further parameters (name and value) written on the elements with the mark; not kept.</summary>
        [XmlIgnore]
        public Dictionary<string, object> AdditionalData { get; set; }

        /// <summary>Gives the other kind of element this kind's mark values (its own kind stays).</summary>
        public void CopyValuesTo(StudMarkParameters other)
        {
            other.FramingMember = FramingMember;
            other.FramingMemberDescription = FramingMemberDescription;
            other.FramingMemberType = FramingMemberType;
            other.FramingMemberMark = FramingMemberMark;
            other.CncConfiguration = CncConfiguration;
            other.FmWoodGrade = FmWoodGrade;
        }
    }
}

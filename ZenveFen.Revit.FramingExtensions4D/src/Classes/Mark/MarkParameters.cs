/*
 * Holds the framing mark texts and a wood grade for one framing member, and Apply writes them onto
 * an element's parameters by fixed names.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark
{
    public class MarkParameters
    {
        public string FramingMember { get; set; }
        public string FramingMemberDescription { get; set; }
        public string FramingMemberType { get; set; }
        public string FramingMemberMark { get; set; }
        public string CncConfiguration { get; set; }
        /// <summary>
        /// Only this property defaults to an empty string. The others stay null with the
        /// parameterless constructor, and the five-argument constructor leaves this one empty.
        /// </summary>
        public string FmWoodGrade { get; set; } = string.Empty;

        public MarkParameters() { }

        public MarkParameters(string framingMember, string framingMemberDescription, string framingMemberType, string framingMemberMark, string cncConfiguration = "")
        {
            FramingMember = framingMember;
            FramingMemberDescription = framingMemberDescription;
            FramingMemberType = framingMemberType;
            FramingMemberMark = framingMemberMark;
            CncConfiguration = cncConfiguration;
        }

        /// <summary>
        /// Writes each value under a fixed parameter name, so those names must match the element's
        /// parameters. The wood grade is written only when applyFmWoodGrade is true; otherwise this
        /// call leaves the element's grade as it was.
        /// </summary>
        public void Apply(Element element, bool applyFmWoodGrade = false)
        {
            FramingParameterUtils.SetParameterValue(element, "Framing Member", FramingMember);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Description", FramingMemberDescription);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Mark", FramingMemberMark);
            FramingParameterUtils.SetParameterValue(element, "Framing Member Type", FramingMemberType);
            FramingParameterUtils.SetParameterValue(element, "CNC Configuration", CncConfiguration);

            if(applyFmWoodGrade)
            {
                FramingParameterUtils.SetParameterValue(element, "FM Wood Grade", FmWoodGrade);
            }
        }
    }
}

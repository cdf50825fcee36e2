/*
 * Lists the header arrangements an opening can have, each with the text XmlSerializer stores and a
 * Description for display. OpeningHeaderTypeUtils parses counts from the member names through
 * Enum.GetName, not from the XmlEnum or Description text. A member's name, stored text and label
 * can therefore differ without changing its parsed counts. Values run 0 to 2, then Undefined at 3,
 * then from 4 upward.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// XmlSerializer writes and reads the XmlEnum text, not the member name or the Description.
    /// Changing an XmlEnum string stops existing XML from loading that value.
    /// </summary>
    public enum OpeningHeaderType
    {
        /// <summary>
        /// This first member has value 0, so an unset field reads as L1Y0X0Y1Z.
        /// </summary>
        [XmlEnum("L1Y0X")]
        [Description("1H0V0H1Z")]
        L1Y0X0Y1Z,
        /// <summary>
        /// Parsed by name, L2Y0X0Y1Z totals 2 beams: 2 from the first Y count and 0 from each other
        /// count. L3Y0X0Y1Z below totals 3 the same way.
        /// </summary>
        [XmlEnum("L2Y0X")]
        [Description("2H0V0H1Z")]
        L2Y0X0Y1Z ,
        [XmlEnum("L3Y0X")]
        [Description("3H0V0H1Z")]
        L3Y0X0Y1Z ,
        /// <summary>
        /// Undefined has no XmlEnum or Description, so XmlSerializer writes the text Undefined and
        /// GetDescription returns null for it. Its explicit 3 follows the three members above,
        /// which take 0, 1 and 2.
        /// </summary>
        Undefined = 3,
        [XmlEnum("L1Y2XS1Y")]
        [Description("1H2VS1H3Z")]
        L1Y2XS1Y3Z = 4,
        [XmlEnum("L1Y2XS2Y")]
        [Description("1H2VS2H3Z")]
        L1Y2XS2Y3Z ,
        [XmlEnum("L2Y2XS2Y")]
        [Description("2H2VS2H3Z")]
        L2Y2XS2Y3Z ,
        [XmlEnum("L1Y2XR1Y")]
        [Description("1H2VE1H3Z")]
        L1Y2XR1Y3Z ,
        [XmlEnum("L1Y2XR2Y")]
        [Description("1H2VE2H3Z")]
        L1Y2XR2Y3Z ,
        [XmlEnum("L2Y2XR1Y")]
        [Description("2H2VE1H3Z")]
        L2Y2XR1Y3Z ,
        [XmlEnum("L2Y2XR2Y")]
        [Description("2H2VE2H3Z")]
        L2Y2XR2Y3Z ,
        [XmlEnum("L1Y1XR1Y")]
        [Description("1H1VE1H3Z")]
        L1Y1XR1Y3Z ,
        [XmlEnum("L1Y1XR2Y")]
        [Description("1H1VE2H3Z")]
        L1Y1XR2Y3Z ,
        [XmlEnum("L2Y1XR1Y")]
        [Description("2H1VE1H3Z")]
        L2Y1XR1Y3Z ,
        [XmlEnum("L1Y2XL1Y3Z")]
        [Description("1H2VI1H3Z")]
        L1Y2XL1Y3Z ,
        [XmlEnum("L1Y2XL2Y3Z")]
        [Description("1H2VI2H3Z")]
        L1Y2XL2Y3Z ,
        [XmlEnum("L2Y2XL1Y3Z")]
        [Description("2H2VI1H3Z")]
        L2Y2XL1Y3Z ,
        [XmlEnum("L2Y2XL2Y3Z")]
        [Description("2H2VI2H3Z")]
        L2Y2XL2Y3Z ,
        [XmlEnum("L1Y1XL1Y3Z")]
        [Description("1H1VI1H3Z")]
        L1Y1XL1Y3Z ,
        [XmlEnum("L1Y1XL2Y3Z")]
        [Description("1H1VI2H3Z")]
        L1Y1XL2Y3Z ,
        [XmlEnum("L2Y1XL1Y3Z")]
        [Description("2H1VI1H3Z")]
        L2Y1XL1Y3Z ,
        /// <summary>
        /// The stored text ends in 0Z but the name ends in 1Z. GetZ reads the name, so it gives 1.
        /// </summary>
        [XmlEnum("L0Y2XS0Y0Z")]
        [Description("0H2VS0H1Z")]
        L0Y2XS0Y1Z ,
        [XmlEnum("L0Y1XI0Y0Z")]
        [Description("0H1VI0H0Z")]
        L0Y1XL0Y0Z ,
        [XmlEnum("L0Y1XE0Y0Z")]
        [Description("0H1VE0H0Z")]
        L0Y1XR0Y0Z ,
        /// <summary>
        /// This member is stored as L0Y1XR0Y0Z, which is not its own name. Lookups in XML go by
        /// that text only.
        /// </summary>
        [XmlEnum("L0Y1XR0Y0Z")]
        [Description("1H1VE0H0Z")]
        L1Y1XR0Y0Z ,
        [XmlEnum("L1Y1XI0Y0Z")]
        [Description("1H1VI0H0Z")]
        L1Y1XL0Y0Z ,
        /// <summary>
        /// IsConfigurationAllowed allows this arrangement in each steel and wood branch. Its parsed
        /// total is 0.
        /// </summary>
        [XmlEnum("L0Y0X")]
        [Description("0H0V0H1Z")]
        L0Y0X0Y1Z ,
        [XmlEnum("L0Y3XL0Y3Z")]
        [Description("0H3VI0H3Z")]
        L0Y3XL0Y3Z ,
        [XmlEnum("L0Y2XS0Y")]
        [Description("0H2VS0H3Z")]
        L0Y2XS0Y3Z ,
        [XmlEnum("L0Y3XS0Y")]
        [Description("0H3VS0H3Z")]
        L0Y3XS0Y3Z ,
        [XmlEnum("L1Y2XC1Y")]
        [Description("1H2VC1H3Z")]
        L1Y2XC1Y3Z ,
        /// <summary>
        /// Parsed by name, this gives X-first 3, Y-first 1 (from the inner L1Y), Y-second 2 and
        /// X-second 0 (from 1Y0X), a total of 6.
        /// </summary>
        [XmlEnum("L3XS1Y0X1Y")]
        [Description("3VS1H0V2H3Z")]
        L3XSL1Y0X2Y3Z ,
        [XmlEnum("L3XS1Y0X11Y")]
        [Description("3VS1H0V1H3Z")]
        L3XSL1Y0X1Y3Z ,
        [XmlEnum("L3XS1Y0X0Y")]
        [Description("3VS1H0V0H3Z")]
        L3XSL1Y0X0Y3Z ,
        /// <summary>
        /// GetZ gives 0 for this name, and the X-second count is replaced by 5, so its total is
        /// 0+0+0+5 = 5. The next member totals 0+1+1+5 = 7.
        /// </summary>
        [XmlEnum("L0Y3XS0Y3ZSpecial")]
        [Description("0H3VS0H3Z (Fill in the gaps)")]
        L0Y3XS0Y3ZSpecial ,
        [XmlEnum("L1Y3XS1Y")]
        [Description("1H3VS1H3Z (Fill in the gaps)")]
        L1Y3XS1Y3ZSpecial ,
        [XmlEnum("L1Y2XC0Y")]
        [Description("1H2VC0H3Z")]
        L1Y2XC0Y3Z ,
        [XmlEnum("L1Y2XS0Y")]
        [Description("1H2VS0H3Z")]
        L1Y2XS0Y3Z ,
        [XmlEnum("L0Y2XL0Y3Z")]
        [Description("0H2VI0H3Z")]
        L0Y2XL0Y3Z ,
        [XmlEnum("L0Y2XR0Y")]
        [Description("0H2VE0H3Z")]
        L0Y2XR0Y3Z ,
        [XmlEnum("L0Y1XL0Y3Z")]
        [Description("0H1VI0H3Z")]
        L0Y1XL0Y3Z ,
        [XmlEnum("L0Y1XR0Y")]
        [Description("0H1VE0H3Z")]
        L0Y1XR0Y3Z ,
        [XmlEnum("L0Y3XR0Y")]
        [Description("0H3VE0H3Z")]
        L0Y3XR0Y3Z ,
        [XmlEnum("L0Y4XL0Y3Z")]
        [Description("0H4VI0H3Z")]
        L0Y4XL0Y3Z ,
        [XmlEnum("L0Y4XR0Y")]
        [Description("0H4VE0H3Z")]
        L0Y4XR0Y3Z ,
        /// <summary>
        /// Counting from 4 gives this member the value 45. Inserting any member above it changes
        /// that number.
        /// </summary>
        [XmlEnum("CustomHeaderType")]
        [Description("-- Custom Header Type --")]
        CustomHeaderType
    }
}

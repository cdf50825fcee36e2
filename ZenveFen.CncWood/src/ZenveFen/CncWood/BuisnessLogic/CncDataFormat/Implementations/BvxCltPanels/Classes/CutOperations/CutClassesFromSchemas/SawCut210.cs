/*
 * Describes a saw cut operation for schema version 2.1.0 and builds one from a parsed
 * MachineOperation. CreateOperation fixes the frame and reference side to 3, picks the orientation
 * from the cut's position, and converts its angle, bevel and distance from the start to decimal
 * degrees and millimetres. Any exception yields null instead.
 */
using System;
using System.Xml.Serialization;

using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.Revit.UnitUtilities;
using DisplayUnitType = Autodesk.Revit.DB.DisplayUnitType;
using UnitType = Autodesk.Revit.DB.UnitType;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class SawCut210 : OperationBaseBvx
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SawCutOrientation Orientation { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Angle { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Bevel { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LengthMeas { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas1 { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CrossMeas2 { get; set; }

        /// <summary>
        /// Defaults to 3, and CreateOperation sets 3 again, so a deserialized element lacking this
        /// attribute also reads as 3.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReferenceSide { get; set; } = 3;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr { get; set; }

        public SawCut210()
        {
            Version = "2.1.0";
        }

        public static SawCut210 CreateOperation(Autodesk.Revit.DB.Document doc, MachineOperation cI)
        {
            try
            {
                // Only CutPosition.Start gives Vertical; every other position gives Horizontal.
                // CrossMeas1 and CrossMeas2 stay at 0, and Description stays null, so it is
                // omitted from the XML.
                var res = new SawCut210
                {
                    ReferenceSide = 3,
                    FrameId = 3,
                    Orientation =
                        cI.Position.Equals(CutPosition.Start)
                            ? SawCutOrientation.Vertical
                            : SawCutOrientation.Horizontal,
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2),
                    Bevel = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2),
                    LengthMeas = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2)
                };
                return res;
            }
            catch
            {
                // ignored
            }

            // Also reached when cI is null, since reading its Position throws inside the try.
            return null;
        }
    }
}

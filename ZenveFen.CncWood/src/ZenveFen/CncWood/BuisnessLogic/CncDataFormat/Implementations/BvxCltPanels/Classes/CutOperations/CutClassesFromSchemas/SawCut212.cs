/*
 * Describes a saw cut element for schema version 2.1.2, with position, three rotations and a set
 * of production flags, and builds one from a parsed MachineOperation. CreateOperation places the
 * cut on frame 3 at the cut's distance from the start and maps its angle and bevel to rotations.
 * Any exception gives null.
 */
using System;
using System.Xml.Serialization;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.Revit.UnitUtilities;
using DisplayUnitType = Autodesk.Revit.DB.DisplayUnitType;
using UnitType = Autodesk.Revit.DB.UnitType;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class SawCut212 : OperationBaseBvx
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Y { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationX { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationY { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RotationZ { get; set; }

        /// <summary>
        /// The string-typed flags in this class are written verbatim and left out of the XML while
        /// null. CreateOperation sets none of them, nor SplinterFree or ProductionPriority, which
        /// keep their zero values and are always written.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Produced { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SplinterFreeEnum SplinterFree { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ProductionPriority { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsInternalOperation { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DoNotSubtractFromPart { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductionState { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowMachiningCollision { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutomaticOffcut { get; set; }

        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr { get; set; }

        public SawCut212()
        {
            Version = "2.1.2";
        }

        public static SawCut212 CreateOperation(Autodesk.Revit.DB.Document doc, MachineOperation cI)
        {
            try
            {
                // X takes the distance from the start in millimetres, while Y and Z stay 0. Angle
                // maps to RotationZ and Bevel to RotationY, both in decimal degrees, and RotationX
                // is left at 0. Unlike SawCut210, no orientation is chosen from the cut's
                // position.
                var res = new SawCut212
                {
                    FrameId = 3,
                    X = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, 2),
                    Y = 0,
                    Z = 0,
                    RotationZ = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2),
                    RotationY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, doc, 2)
                };
                return res;
            }
            catch
            {
                //ignored
            }

            // Returned only after a swallowed exception, including the one raised when cI is null.
            return null;
        }
    }
}

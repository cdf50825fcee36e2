/*
 * Builds a TextOutput marking operation that engraves a generated mark name on a CLT panel, and
 * maps it to XML attributes. CreateOperation reads the panel marking rules from the exporter
 * configuration, gets the text, and picks the reference side from the configured marking side. It
 * then measures the distance between the panel's left and right side planes for that side and
 * passes everything to CreateTextOutput. CreateTextOutput sets position, height and placement. Any
 * missing setting, blank text or exception yields null.
 */
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using ZenveFen.Geometry.Extensions;
using ZenveFen.CncWood.ExporterConfiguration;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TextOutput : OperationBaseBvx {

        [XmlAttribute]
        public string Description { get; set; }
        [XmlAttribute]
        public double X { get; set; }
        [XmlAttribute]
        public double Y { get; set; }
        [XmlAttribute]
        public double Z { get; set; }
        [XmlAttribute]
        public double RotationX { get; set; }
        [XmlAttribute]
        public double RotationY { get; set; }
        [XmlAttribute]
        public double RotationZ { get; set; }
        [XmlAttribute]
        public TextOutputTextDirection TextDirection { get; set; }
        [XmlAttribute]
        public double Height { get; set; }
        [XmlAttribute]
        public TextOutputPlacementX PlacementX { get; set; }
        [XmlAttribute]
        public AlignmentType HAlign { get; set; }
        /// <summary>
        /// False unless set, so HAlign is left out of the XML. CreateTextOutput never sets it, and
        /// the same holds for VAlignSpecified and PlungeDepthSpecified.
        /// </summary>
        [XmlIgnore]
        public bool HAlignSpecified { get; set; }
        [XmlAttribute]
        public TextOutputPlacementY PlacementY { get; set; }
        [XmlAttribute]
        public TextOutputVAlign VAlign { get; set; }
        [XmlIgnore]
        public bool VAlignSpecified { get; set; }
        [XmlAttribute]
        public string Text { get; set; }
        [XmlAttribute]
        public FontStyleBvxEnum FontStyle { get; set; }
        [XmlAttribute]
        public double PlungeDepth { get; set; }
        [XmlIgnore]
        public bool PlungeDepthSpecified { get; set; }
        [XmlAttribute]
        public bool PrintWithFrame { get; set; }
        [XmlAttribute]
        public bool FrameLocked { get; set; }
        [XmlAttribute]
        public bool PositionXLocked { get; set; }
        [XmlAttribute]
        public bool PositionYLocked { get; set; }
        /// <summary>
        /// Every instance starts with FontFamily Arial unless it is reassigned.
        /// </summary>
        [XmlAttribute]
        public string FontFamily { get; set; } = "Arial";

        /// <summary>
        /// Version 2.1.9 is assigned to every new instance, including one built by XmlSerializer
        /// through this constructor.
        /// </summary>
        public TextOutput() {
            Version = "2.1.9";
        }

        public static TextOutput CreateOperation(IParsedSheat parsedSheat, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                // Null-conditional access means a missing MarkingConfig or CltPanelsMarkingRules
                // skips everything and returns null.
                if (frameAnalyzerConfig?.MarkingConfig?.CltPanelsMarkingRules != null)
                {
                    // Comparing with true turns a null rule or a null MarkMembers into false, so
                    // marking happens only when it is explicitly enabled.
                    if (frameAnalyzerConfig?.MarkingConfig?.CltPanelsMarkingRules?.CommonNamingRule?.MarkMembers == true)
                    {
                        var text = frameAnalyzerConfig.MarkingConfig.CltPanelsMarkingRules.GenerateMarkName(parsedSheat.E);
                        // Null, empty or whitespace-only names produce no operation.
                        if (!string.IsNullOrWhiteSpace(text))
                        {

                            // The configured side is first mapped to a side number. That number is
                            // used both for locating planes and as the FrameId of the result.
                            int textReferenceSide =
                                GetTextReferenceSide(frameAnalyzerConfig.MarkingConfig.CltPanelsMarkingRules.CommonNamingRule.MarkingSide);
                            var textCutPosition = OperationsBvx.GetCutPosition(textReferenceSide);
                            var sheatPlaneP = parsedSheat.BP.GetBoundingPlaneByPosition(textCutPosition);
                            Plane leftPlane = null;
                            Plane rightPlane = null;
                            // Finds the side planes that bound the panel across the chosen face.
                            // Their separation is the cross measure used for Y and for capping the
                            // text height.
                            parsedSheat.BP.FindLeftRightSidePlanesForCutPossition(sheatPlaneP, out leftPlane, out rightPlane);

                            var crossMeas = leftPlane.DistanceTo(rightPlane);
                            // The length measure comes from TextPositionOffset in the naming rule.
                            // That chain is not null-checked, so a missing part there throws and
                            // ends in the catch.
                            return CreateTextOutput(parsedSheat.Doc, frameAnalyzerConfig.MarkingConfig.CltPanelsMarkingRules.MarkNamingRule.TextPositioningRule.TextPositionOffset, crossMeas, textReferenceSide, text);
                        }
                    }
                }
            }
            catch
            {
            }            
            // Reached when marking is disabled, the text is blank, or an exception was swallowed.
            return null;
        }
        public static TextOutput CreateTextOutput(Autodesk.Revit.DB.Document doc, double lengthMeas, double crossMeas,
            int referenceSide, string text, double fontSize = 0.0656167979002625)
        {
            // X and Y are converted with 9 as the last argument. Y is the full cross measure, not
            // an offset from one side.
            var textOutput = new TextOutput {
                FrameId = referenceSide,
                Text = text,
                X = MyUnit.ConvertFromApiWithRoundingSpecified(lengthMeas,DisplayUnitType.DUT_MILLIMETERS,UnitType.UT_Length,doc,9),
                Y = MyUnit.ConvertFromApiWithRoundingSpecified(crossMeas,DisplayUnitType.DUT_MILLIMETERS,UnitType.UT_Length,doc,9)
            };

            // Caps the height at the cross measure: with crossMeas 0.05 and the default fontSize
            // of about 0.0656, the height uses 0.05. A cross measure equal to 0 is treated as
            // unknown and leaves fontSize unchanged rather than shrinking it to nothing.
            if (!DoubleUtilities.IsDoublesEqual(crossMeas, 0d) && fontSize > crossMeas)
                fontSize = crossMeas;

            textOutput.Height = MyUnit.ConvertFromApiWithRoundingSpecified(fontSize,DisplayUnitType.DUT_MILLIMETERS,UnitType.UT_Length,doc,9);

            // Placement is fixed at pmMax along X and pmMin along Y for every text this method
            // creates.
            textOutput.PlacementX = TextOutputPlacementX.pmMax;            
            textOutput.PlacementY = TextOutputPlacementY.pmMin;
            
            return textOutput;
        }

        public static int GetTextReferenceSide(LayoutMarkingSideEnum markingSide) {
            // Starts at 2, so Top and any enum value not listed in the switch both give side 2.
            // For example, Left gives 1, Top gives 2, Bottom gives 3 and Right gives 4.
            int textReferenceSide = 2;
            switch (markingSide) {
                case LayoutMarkingSideEnum.Bottom:
                    textReferenceSide = 3;
                    break;
                case LayoutMarkingSideEnum.Left:
                    textReferenceSide = 1;
                    break;
                case LayoutMarkingSideEnum.Right:
                    textReferenceSide = 4;
                    break;
                case LayoutMarkingSideEnum.Top:
                    textReferenceSide = 2;
                    break;
            }
            return textReferenceSide;
        }

    }
}

/*
 * Defines the XML object model for a job document. A Job holds Parts, whose Items are
 * PolygonalPart or RectangularPart elements. Both derive from PartBaseBvx, which carries an
 * outline, inlines, operations, an optional CAD position list, a frame box and frames. The classes
 * hold no logic: XmlSerializer reads and writes them through the attributes, picking each list
 * item's element name from its runtime type. It uses the XmlIgnore'd *Specified flags to decide
 * whether optional members are written. Every Key property defaults to a new Guid per instance,
 * and several Version attributes have fixed defaults.
 */
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.Outline;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes
{
    /// <summary>
    /// Container assigned to PartBaseBvx.CADPositionList; AnonymousType keeps it from becoming a
    /// named type in a generated schema.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class CADPositionListBvx
    {

        /// <summary>
        /// Entries are written as CADPosition elements. A CADPositionXYZ, CADPositionZXY or
        /// CADPositionMatrix is accepted through the XmlInclude list on CADPositionBase and marked
        /// with xsi:type so it reads back as the same subtype. An object outside that hierarchy
        /// makes serialization throw.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [XmlElement("CADPosition", typeof(CADPositionBase))]
        public List<object> Items { get; set; }

        /// <summary>
        /// XmlSerializer writes Items only while this flag is true, and it starts false, so a
        /// filled list is dropped unless the flag is set too; on read the serializer sets it when
        /// Items was present.
        /// </summary>
        [XmlIgnore]
        public bool ItemsSpecified { get; set; }

        [XmlAttribute]
        public string Key { get; set; } = $"{System.Guid.NewGuid()}";

        [XmlAttribute]
        public string Version { get; set; } = "2.1.0";
    }

    /// <summary>
    /// Registering the three derived types lets members typed as CADPositionBase hold them and lets
    /// the serializer recreate the right subtype from xsi:type on read.
    /// </summary>
    [XmlInclude(typeof(CADPositionMatrix))]
    [XmlInclude(typeof(CADPositionXYZ))]
    [XmlInclude(typeof(CADPositionZXY))]
    public class CADPositionBase   
    {

        [XmlAttribute]
        public string CadId { get; set; }

        [XmlAttribute]
        public string Type { get; set; }


        [XmlAttribute]
        public string Key { get; set; } = $"{System.Guid.NewGuid()}";

        [XmlAttribute]
        public string Version { get; set; } = "2.1.6";
    }

    /// <summary>
    /// Holds the same six values as CADPositionXYZ; the two are told apart in the XML only by the
    /// xsi:type the serializer writes for the runtime type.
    /// </summary>
    public class CADPositionZXY : CADPositionBase
    {

        [XmlAttribute]
        public double Z { get; set; }

        [XmlAttribute]
        public double X { get; set; }

        [XmlAttribute]
        public double Y { get; set; }

        [XmlAttribute]
        public double RotationZ { get; set; }

        [XmlAttribute]
        public double RotationX { get; set; }

        [XmlAttribute]
        public double RotationY { get; set; }
    }

    public class CADPositionXYZ : CADPositionBase
    {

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
    }

    /// <summary>
    /// Gives the position as nine numbers in three groups, V1, V2 and P0, rather than as rotation
    /// angles; all nine are doubles and are always written, as 0 when unset.
    /// </summary>
    public class CADPositionMatrix : CADPositionBase
    {

        [XmlAttribute]
        public double V1x { get; set; }

        [XmlAttribute]
        public double V1y { get; set; }

        [XmlAttribute]
        public double V1z { get; set; }

        [XmlAttribute]
        public double V2x { get; set; }

        [XmlAttribute]
        public double V2y { get; set; }

        [XmlAttribute]
        public double V2z { get; set; }

        [XmlAttribute]
        public double P0x { get; set; }

        [XmlAttribute]
        public double P0y { get; set; }

        [XmlAttribute]
        public double P0z { get; set; }
    }

    /// <summary>
    /// Version has no default, so it is left out of the XML until set, while the three double
    /// dimensions are always written, as 0 when unset.
    /// </summary>
    public class FrameBox
    {

        [XmlAttribute]
        public string Version { get; set; }
        
        [XmlAttribute]
        public double DimensionX { get; set; }

        [XmlAttribute]
        public double DimensionY { get; set; }

        [XmlAttribute]
        public double DimensionZ { get; set; }
    }

    /// <summary>
    /// Root of the document. Its Parts member is created with each Job, but Parts.Items still
    /// starts null and must be filled before writing.
    /// </summary>
    public class Job
    {
        [XmlAttribute]
        public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";

        [XmlAttribute]
        public string BvxVersion { get; set; } = "2.1";

        /// <summary>
        /// Defaults to 1, as on PolygonalPart; RectangularPart's ReqQuantity defaults to 0 instead.
        /// </summary>
        [XmlAttribute]
        public int ReqQuantity { get; set; } = 1;

        /// <summary>
        /// Runtime-only link to the parsed frame; XmlIgnore keeps it out of the XML, so after
        /// deserialization it is null until assigned.
        /// </summary>
        [XmlIgnore]
        public Service.Frame.LayeredFrame.Parsed.IParsedHost ParsedFrame { get; set; }

        public Parts Parts { get; set; } = new Parts();

        [XmlAttribute]
        public string Operator { get; set; }

        [XmlAttribute]
        public string DeliveryDate { get; set; }

        [XmlAttribute]
        public string JobInfo { get; set; }

        [XmlAttribute]
        public bool Complete { get; set; }

        [XmlAttribute]
        public int Positions { get; set; }

        [XmlAttribute]
        public int FinishedQuantity { get; set; }

        [XmlAttribute]
        public int MachineNumber { get; set; }

        [XmlAttribute]
        public string CADVersion { get; set; }

        [XmlAttribute]
        public string CADVendor { get; set; }

        [XmlAttribute]
        public string ProgVersion { get; set; }
        
        /// <summary>
        /// Typed as object, so a value whose type the serializer does not know makes writing throw.
        /// With IsNullable and NestingsSpecified true, a null value is written as an element with
        /// xsi:nil instead of being omitted.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public object Nestings { get; set; }

        /// <summary>
        /// Must be true for Nestings to be written at all; defaults to false.
        /// </summary>
        [XmlIgnore]
        public bool NestingsSpecified { get; set; }

        [XmlElement(IsNullable = true)]
        public object Composites { get; set; }
        /// <summary>
        /// Same rule as NestingsSpecified, applied to Composites.
        /// </summary>
        [XmlIgnore]
        public bool CompositesSpecified { get; set; }
    }

    /// <summary>
    /// Members shared by both part element types. FrameBox and Frames are created per instance so
    /// they are always written, while Outline, Inlines and Operations stay null and are omitted
    /// until assigned.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class PartBaseBvx
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int PartId { get; set; }

        [XmlAttribute]
        public string PartNo { get; set; }

        [XmlAttribute]
        public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";

        [XmlAttribute]
        public string Version { get; set; } = "2.1.0";

        public OutlineBvx Outline { get; set; }

        public InlinesBvx Inlines { get; set; }

        public OperationsBvx Operations { get; set; }

        public CADPositionListBvx CADPositionList { get; set; }

        /// <summary>
        /// Gates CADPositionList the same way ItemsSpecified gates the position list's items:
        /// unless true, the list is not written even when assigned.
        /// </summary>
        [XmlIgnore]
        public bool CADPositionListSpecified { get; set; }

        public FrameBox FrameBox { get; set; } = new FrameBox();

        public FramesBvx Frames { get; set; } = new FramesBvx();
    }

    public class Parts
    {

        [XmlAttribute]
        public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";

        /// <summary>
        /// Each item's element name is chosen by its runtime type, PolygonalPart or
        /// RectangularPart; any other object, RawPolygonalPart included, makes XmlSerializer throw.
        /// </summary>
        [XmlElement("PolygonalPart", typeof(PolygonalPart))]
        [XmlElement("RectangularPart", typeof(RectangularPart))]
        public List<object> Items { get; set; }
    }

    /// <summary>
    /// Unlike RectangularPart it has no DimensionX, Y or Z, only a Thickness, and two offsets,
    /// Offset1 and Offset3, instead of four.
    /// </summary>
    public class PolygonalPart : PartBaseBvx
    {

        [XmlAttribute]
        public double Thickness { get; set; }
        
        [XmlAttribute]
        public int ReqQuantity { get; set; } = 1;

        [XmlAttribute]
        public int FinishedQuantity { get; set; }

        [XmlAttribute]
        public double Offset1 { get; set; }

        [XmlAttribute]
        public double Offset3 { get; set; }

        /// <summary>
        /// The enum is written as its member name text in the attribute.
        /// </summary>
        [XmlAttribute]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaYUsage { get; set; }

        [XmlAttribute]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaZUsage { get; set; }

        [XmlAttribute]
        public bool AdjustFramebox { get; set; }

        [XmlAttribute]
        public bool StandardPart { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        [XmlAttribute]
        public string Grade { get; set; }

        [XmlAttribute]
        public string Profile { get; set; }

        [XmlAttribute]
        public string Surface { get; set; }

        [XmlAttribute]
        public string Comments { get; set; }

        [XmlAttribute]
        public string User_Attribut_1 { get; set; }

        [XmlAttribute]
        public string User_Attribut_2 { get; set; }

        [XmlAttribute]
        public string User_Attribut_3 { get; set; }

        [XmlAttribute]
        public string User_Attribut_4 { get; set; }

        [XmlAttribute]
        public string User_Attribut_5 { get; set; }

        [XmlAttribute]
        public string Material { get; set; }

        /// <summary>
        /// Defaults to 1 on both part types, so the attribute is written as 1 when never set.
        /// </summary>
        [XmlAttribute]
        public int VisibleFaceFrameId { get; set; } = 1;
        
        [XmlAttribute]
        public bool ForceGrainDirection { get; set; }

        [XmlAttribute]
        public string GrainDirection { get; set; }

        [XmlAttribute]
        public bool ForceVisibleFaceOnTopThe { get; set; }

        [XmlAttribute]
        public string StrategyKey { get; set; }
    }

    /// <summary>
    /// Not listed among Parts.Items element types, so it cannot be written inside Parts. It has no
    /// quantities, offsets or delta usages, and names its note Comment where the other part types
    /// use Comments.
    /// </summary>
    public class RawPolygonalPart : PartBaseBvx
    {

        [XmlAttribute]
        public double Thickness { get; set; }

        [XmlAttribute]
        public string Number { get; set; }

        [XmlAttribute]
        public string Grade { get; set; }

        [XmlAttribute]
        public string Material { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        [XmlAttribute]
        public bool ForceGrainDirection { get; set; }

        [XmlAttribute]
        public string GrainDirection { get; set; }

        [XmlAttribute]
        public string Profile { get; set; }

        [XmlAttribute]
        public string Surface { get; set; }

        [XmlAttribute]
        public string Comment { get; set; }

        [XmlAttribute]
        public string User_Attribut_1 { get; set; }

        [XmlAttribute]
        public string User_Attribut_2 { get; set; }

        [XmlAttribute]
        public string User_Attribut_3 { get; set; }

        [XmlAttribute]
        public string User_Attribut_4 { get; set; }

        [XmlAttribute]
        public string User_Attribut_5 { get; set; }
    }

    /// <summary>
    /// Carries three dimensions and four offsets, where PolygonalPart has only Thickness and two
    /// offsets.
    /// </summary>
    public class RectangularPart : PartBaseBvx
    {

        [XmlAttribute]
        public bool Infinite { get; set; }

        [XmlAttribute]
        public double DimensionX { get; set; }

        [XmlAttribute]
        public double DimensionY { get; set; }

        [XmlAttribute]
        public double DimensionZ { get; set; }

        /// <summary>
        /// No initializer, so it defaults to 0, unlike Job and PolygonalPart, which default to 1.
        /// </summary>
        [XmlAttribute]
        public int ReqQuantity { get; set; } 

        [XmlAttribute]
        public int FinishedQuantity { get; set; }

        [XmlAttribute]
        public double Offset1 { get; set; }

        [XmlAttribute]
        public double Offset2 { get; set; }

        [XmlAttribute]
        public double Offset3 { get; set; }
        [XmlAttribute]
        public double Offset4 { get; set; }


        [XmlAttribute]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaYUsage { get; set; }

        [XmlAttribute]
        public CutOperations.CutClassesFromSchemas.DeltaUsage DeltaZUsage { get; set; }

        [XmlAttribute]
        public bool AdjustFramebox { get; set; }

        [XmlAttribute]
        public bool StandardPart { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        [XmlAttribute]
        public string Grade { get; set; }

        [XmlAttribute]
        public string Profile { get; set; }

        [XmlAttribute]
        public string Surface { get; set; }

        [XmlAttribute]
        public string Comments { get; set; }

        [XmlAttribute]
        public string User_Attribut_1 { get; set; }

        [XmlAttribute]
        public string User_Attribut_2 { get; set; }

        [XmlAttribute]
        public string User_Attribut_3 { get; set; }

        [XmlAttribute]
        public string User_Attribut_4 { get; set; }

        [XmlAttribute]
        public string User_Attribut_5 { get; set; }

        [XmlAttribute]
        public string Material { get; set; }


        [XmlAttribute]
        public int VisibleFaceFrameId { get; set; } = 1;

        [XmlAttribute]
        public bool ForceGrainDirection { get; set; }

        [XmlAttribute]
        public string GrainDirection { get; set; }

        [XmlAttribute]
        public bool ForceVisibleFaceOnTopThe { get; set; }

        [XmlAttribute]
        public string StrategyKey { get; set; }
    }
    
    /// <summary>
    /// Item element names follow the runtime type, Frame or StandardFrame. PartBaseBvx creates this
    /// object with Items null, which writes an empty Frames element.
    /// </summary>
    public class FramesBvx
    {
        [XmlElement("Frame", typeof(FrameBvx))]
        [XmlElement("StandardFrame", typeof(StandardFrameBvx))]
        public List<object> Items { get; set; }
    }

    /// <summary>
    /// Holds only a FrameId and an Attributes string, with no translation or rotation values.
    /// </summary>
    public class StandardFrameBvx
    {

        [XmlAttribute]
        public int FrameId { get; set; }

        [XmlAttribute]
        public string Attributes { get; set; }
    }

    /// <summary>
    /// FrameId and ParentFrameId are ints and are always written, as 0 when unset; the six
    /// transform values are doubles written the same way.
    /// </summary>
    public class FrameBvx
    {

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int FrameId { get; set; }

        [XmlAttribute]
        public int ParentFrameId { get; set; }

        [XmlAttribute]
        public double TranslationX { get; set; }

        [XmlAttribute]
        public double TranslationY { get; set; }

        [XmlAttribute]
        public double TranslationZ { get; set; }

        [XmlAttribute]
        public double RotationX { get; set; }

        [XmlAttribute]
        public double RotationY { get; set; }

        [XmlAttribute]
        public double RotationZ { get; set; }
    }
}

using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace HundeggerScValueObject
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class PartType
  {
    private OperationsType operationsField;

    private int partIdField;

    private double widthField;

    private double heightField;

    private double lengthField;

    private bool lengthFieldSpecified;

    private PartDimensionEnumerationType dimensionField;

    private int reqQuantityField;

    private int actualQuantityField;

    private string nameField;

    private string jobNameField;

    private int timeField;

    private bool timeFieldSpecified;

    private double reqLengthField;

    private bool reqLengthFieldSpecified;

    private int problemField;

    private bool problemFieldSpecified;

    private int stackedPartsField;

    private bool stackedPartsFieldSpecified;

    private int boardNumberField;

    private bool boardNumberFieldSpecified;

    private int idxinStabField;

    private bool idxinStabFieldSpecified;

    private HundeggerScValueObject.HHBooleanType restWoodField;

    private bool restWoodFieldSpecified;

    private string user_Attribut_1Field;

    private string user_Attribut_2Field;

    private string user_Attribut_3Field;

    private string user_Attribut_4Field;

    private string user_Attribut_5Field;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public HundeggerScValueObject.OperationsType Operations
    {
      get
      {
        return this.operationsField;
      }
      set
      {
        this.operationsField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int PartId
    {
      get
      {
        return this.partIdField;
      }
      set
      {
        this.partIdField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Width
    {
      get
      {
        return this.widthField;
      }
      set
      {
        this.widthField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Height
    {
      get
      {
        return this.heightField;
      }
      set
      {
        this.heightField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double WebWidth { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ChordHeight { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Length
    {
      get
      {
        return this.lengthField;
      }
      set
      {
        this.lengthField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LengthSpecified
    {
      get
      {
        return this.lengthFieldSpecified;
      }
      set
      {
        this.lengthFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HundeggerScValueObject.PartDimensionEnumerationType Dimension
    {
      get
      {
        return this.dimensionField;
      }
      set
      {
        this.dimensionField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReqQuantity
    {
      get
      {
        return this.reqQuantityField;
      }
      set
      {
        this.reqQuantityField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Unit { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Grade { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Comments { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ActualQuantity
    {
      get
      {
        return this.actualQuantityField;
      }
      set
      {
        this.actualQuantityField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string JobName
    {
      get
      {
        return this.jobNameField;
      }
      set
      {
        this.jobNameField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Time
    {
      get
      {
        return this.timeField;
      }
      set
      {
        this.timeField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TimeSpecified
    {
      get
      {
        return this.timeFieldSpecified;
      }
      set
      {
        this.timeFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ReqLength
    {
      get
      {
        return this.reqLengthField;
      }
      set
      {
        this.reqLengthField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReqLengthSpecified
    {
      get
      {
        return this.reqLengthFieldSpecified;
      }
      set
      {
        this.reqLengthFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Problem
    {
      get
      {
        return this.problemField;
      }
      set
      {
        this.problemField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ProblemSpecified
    {
      get
      {
        return this.problemFieldSpecified;
      }
      set
      {
        this.problemFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int StackedParts
    {
      get
      {
        return this.stackedPartsField;
      }
      set
      {
        this.stackedPartsField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StackedPartsSpecified
    {
      get
      {
        return this.stackedPartsFieldSpecified;
      }
      set
      {
        this.stackedPartsFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int BoardNumber
    {
      get
      {
        return this.boardNumberField;
      }
      set
      {
        this.boardNumberField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool BoardNumberSpecified
    {
      get
      {
        return this.boardNumberFieldSpecified;
      }
      set
      {
        this.boardNumberFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int IdxinStab
    {
      get
      {
        return this.idxinStabField;
      }
      set
      {
        this.idxinStabField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IdxinStabSpecified
    {
      get
      {
        return this.idxinStabFieldSpecified;
      }
      set
      {
        this.idxinStabFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HundeggerScValueObject.HHBooleanType RestWood
    {
      get
      {
        return this.restWoodField;
      }
      set
      {
        this.restWoodField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool RestWoodSpecified
    {
      get
      {
        return this.restWoodFieldSpecified;
      }
      set
      {
        this.restWoodFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string User_Attribut_1
    {
      get
      {
        return this.user_Attribut_1Field;
      }
      set
      {
        this.user_Attribut_1Field = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string User_Attribut_2
    {
      get
      {
        return this.user_Attribut_2Field;
      }
      set
      {
        this.user_Attribut_2Field = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string User_Attribut_3
    {
      get
      {
        return this.user_Attribut_3Field;
      }
      set
      {
        this.user_Attribut_3Field = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string User_Attribut_4
    {
      get
      {
        return this.user_Attribut_4Field;
      }
      set
      {
        this.user_Attribut_4Field = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string User_Attribut_5
    {
      get
      {
        return this.user_Attribut_5Field;
      }
      set
      {
        this.user_Attribut_5Field = value;
      }
    }

    [XmlIgnore()]
    public IParsedBeamWithCuts ParsedBeam { get; set; }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class SlopingBirdsmouthType
  {
    private int referenceSideField;

    private HundeggerScValueObject.PartEndEnumerationType ridgeOrientationField;

    private double bevelField;

    private double angleLeftField;

    private double angleRightField;

    private double lengthMeasField;

    private double crossMeasField;

    private double hipHeightField;

    private double birdsmouthDepthPlumbField;

    private double purlinWidthLeftField;

    private double purlinWidthRightField;

    private HundeggerScValueObject.ReliefCutEnumerationType reliefCutField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide
    {
      get
      {
        return this.referenceSideField;
      }
      set
      {
        this.referenceSideField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HundeggerScValueObject.PartEndEnumerationType RidgeOrientation
    {
      get
      {
        return this.ridgeOrientationField;
      }
      set
      {
        this.ridgeOrientationField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel
    {
      get
      {
        return this.bevelField;
      }
      set
      {
        this.bevelField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double AngleLeft
    {
      get
      {
        return this.angleLeftField;
      }
      set
      {
        this.angleLeftField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double AngleRight
    {
      get
      {
        return this.angleRightField;
      }
      set
      {
        this.angleRightField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas
    {
      get
      {
        return this.lengthMeasField;
      }
      set
      {
        this.lengthMeasField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas
    {
      get
      {
        return this.crossMeasField;
      }
      set
      {
        this.crossMeasField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double HipHeight
    {
      get
      {
        return this.hipHeightField;
      }
      set
      {
        this.hipHeightField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double BirdsmouthDepthPlumb
    {
      get
      {
        return this.birdsmouthDepthPlumbField;
      }
      set
      {
        this.birdsmouthDepthPlumbField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PurlinWidthLeft
    {
      get
      {
        return this.purlinWidthLeftField;
      }
      set
      {
        this.purlinWidthLeftField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PurlinWidthRight
    {
      get
      {
        return this.purlinWidthRightField;
      }
      set
      {
        this.purlinWidthRightField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HundeggerScValueObject.ReliefCutEnumerationType ReliefCut
    {
      get
      {
        return this.reliefCutField;
      }
      set
      {
        this.reliefCutField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ValleyRafterBirdsmouthType
  {
    private int referenceSideField;

    private HundeggerScValueObject.PartEndEnumerationType ridgeOrientationField;

    private double bevelField;

    private double angleLeftField;

    private double angleRightField;

    private double lengthMeasField;

    private double crossMeasField;

    private double hipHeightField;

    private double birdsmouthDepthPlumbField;

    private double purlinWidthLeftField;

    private double purlinWidthRightField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ReferenceSide
    {
      get
      {
        return this.referenceSideField;
      }
      set
      {
        this.referenceSideField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public HundeggerScValueObject.PartEndEnumerationType RidgeOrientation
    {
      get
      {
        return this.ridgeOrientationField;
      }
      set
      {
        this.ridgeOrientationField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Bevel
    {
      get
      {
        return this.bevelField;
      }
      set
      {
        this.bevelField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double AngleLeft
    {
      get
      {
        return this.angleLeftField;
      }
      set
      {
        this.angleLeftField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double AngleRight
    {
      get
      {
        return this.angleRightField;
      }
      set
      {
        this.angleRightField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double LengthMeas
    {
      get
      {
        return this.lengthMeasField;
      }
      set
      {
        this.lengthMeasField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CrossMeas
    {
      get
      {
        return this.crossMeasField;
      }
      set
      {
        this.crossMeasField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double HipHeight
    {
      get
      {
        return this.hipHeightField;
      }
      set
      {
        this.hipHeightField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double BirdsmouthDepthPlumb
    {
      get
      {
        return this.birdsmouthDepthPlumbField;
      }
      set
      {
        this.birdsmouthDepthPlumbField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PurlinWidthLeft
    {
      get
      {
        return this.purlinWidthLeftField;
      }
      set
      {
        this.purlinWidthLeftField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PurlinWidthRight
    {
      get
      {
        return this.purlinWidthRightField;
      }
      set
      {
        this.purlinWidthRightField = value;
      }
    }
  }
}

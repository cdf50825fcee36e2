using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using System.Collections.Generic;

namespace BTLxXml
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
  public class BTLx
  {
    private BTLxFileHistory fileHistoryField;

    private ProjectType projectField;

    private BTLxVersion versionField;

    private string languageField;

    public BTLxFileHistory FileHistory
    {
      get
      {
        return this.fileHistoryField;
      }
      set
      {
        this.fileHistoryField = value;
      }
    }

    public ProjectType Project
    {
      get
      {
        return this.projectField;
      }
      set
      {
        this.projectField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public BTLxVersion Version
    {
      get
      {
        return this.versionField;
      }
      set
      {
        this.versionField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Language
    {
      get
      {
        return this.languageField;
      }
      set
      {
        this.languageField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnore()]
    public ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost ParsedFrame { get; set; }

    [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
    public string xsiSchemaLocation = "http://www.design2machine.com http://www.design2machine.com/btlx/btlx_10.xsd";
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
  public class BTLxFileHistory
  {
    private ProgramInfoType initialExportProgramField;

    private ProgramInfoType[] editingProgramField;

    public ProgramInfoType InitialExportProgram
    {
      get
      {
        return this.initialExportProgramField;
      }
      set
      {
        this.initialExportProgramField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute("EditingProgram")]
    public ProgramInfoType[] EditingProgram
    {
      get
      {
        return this.editingProgramField;
      }
      set
      {
        this.editingProgramField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
  public class ProgramInfoType
  {
    private string companyNameField;

    private string programNameField;

    private string programVersionField;

    private string computerNameField;

    private string userNameField;

    private string fileNameField;

    private System.DateTime dateField;

    private bool dateFieldSpecified;

    private System.DateTime timeField;

    private bool timeFieldSpecified;

    private string commentField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string CompanyName
    {
      get
      {
        return this.companyNameField;
      }
      set
      {
        this.companyNameField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProgramName
    {
      get
      {
        return this.programNameField;
      }
      set
      {
        this.programNameField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProgramVersion
    {
      get
      {
        return this.programVersionField;
      }
      set
      {
        this.programVersionField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ComputerName
    {
      get
      {
        return this.computerNameField;
      }
      set
      {
        this.computerNameField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string UserName
    {
      get
      {
        return this.userNameField;
      }
      set
      {
        this.userNameField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string FileName
    {
      get
      {
        return this.fileNameField;
      }
      set
      {
        this.fileNameField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
    public System.DateTime Date
    {
      get
      {
        return this.dateField;
      }
      set
      {
        this.dateField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DateSpecified
    {
      get
      {
        return this.dateFieldSpecified;
      }
      set
      {
        this.dateFieldSpecified = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "time")]
    public System.DateTime Time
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
    public string Comment
    {
      get
      {
        return this.commentField;
      }
      set
      {
        this.commentField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
  public class AlignmentType
  {
    private LocationType locationField;

    private EndType endtypeField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public LocationType Location
    {
      get
      {
        return this.locationField;
      }
      set
      {
        this.locationField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public EndType Endtype
    {
      get
      {
        return this.endtypeField;
      }
      set
      {
        this.endtypeField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
  public class CamberType
  {
    private uint referencePlaneIDField;

    private double startingPointField;

    private double endPointField;

    private double camberPointField;

    private double camberField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public uint ReferencePlaneID
    {
      get
      {
        return this.referencePlaneIDField;
      }
      set
      {
        this.referencePlaneIDField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double StartingPoint
    {
      get
      {
        return this.startingPointField;
      }
      set
      {
        this.startingPointField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double EndPoint
    {
      get
      {
        return this.endPointField;
      }
      set
      {
        this.endPointField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CamberPoint
    {
      get
      {
        return this.camberPointField;
      }
      set
      {
        this.camberPointField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Camber
    {
      get
      {
        return this.camberField;
      }
      set
      {
        this.camberField = value;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(TypeName = "ProcessingsType", Namespace = "http://www.design2machine.com")]
  public class ProcessingsType1
  {
    private System.Collections.Generic.List<ProcessingBaseType> itemsField;

    [System.Xml.Serialization.XmlElementAttribute("HouseMortise", typeof(HouseMortiseType))]
    [System.Xml.Serialization.XmlElementAttribute("Drilling", typeof(DrillingType))]
    [System.Xml.Serialization.XmlElementAttribute("Marking", typeof(MarkingType))]
    [System.Xml.Serialization.XmlElementAttribute("Planing", typeof(PlaningType))]
    [System.Xml.Serialization.XmlElementAttribute("StepJoint", typeof(StepJointType))]
    [System.Xml.Serialization.XmlElementAttribute("ProfileFront", typeof(ProfileFrontType))]
    [System.Xml.Serialization.XmlElementAttribute("Sphere", typeof(SphereType))]
    [System.Xml.Serialization.XmlElementAttribute("PlaningArea", typeof(PlaningAreaType))]
    [System.Xml.Serialization.XmlElementAttribute("ProfileHead", typeof(ProfileHeadType))]
    [System.Xml.Serialization.XmlElementAttribute("TyroleanDovetail", typeof(TyroleanDovetailType))]
    [System.Xml.Serialization.XmlElementAttribute("LockoutArea", typeof(LockoutAreaType))]
    [System.Xml.Serialization.XmlElementAttribute("FrenchRidgeLap", typeof(FrenchRidgeLapType))]
    [System.Xml.Serialization.XmlElementAttribute("PenContour", typeof(PenContourType))]
    [System.Xml.Serialization.XmlElementAttribute("BirdsMouth", typeof(BirdsMouthType))]
    [System.Xml.Serialization.XmlElementAttribute("Lap", typeof(LapType))]
    [System.Xml.Serialization.XmlElementAttribute("LongitudinalCut", typeof(LongitudinalCutType))]
    [System.Xml.Serialization.XmlElementAttribute("MillContour", typeof(MillContourType))]
    [System.Xml.Serialization.XmlElementAttribute("LogHouseFront", typeof(LogHouseFrontType))]
    [System.Xml.Serialization.XmlElementAttribute("ProfileCambered", typeof(ProfileCamberedType))]
    [System.Xml.Serialization.XmlElementAttribute("Mortise", typeof(MortiseType))]
    [System.Xml.Serialization.XmlElementAttribute("LogHouseJoint", typeof(LogHouseJointType))]
    [System.Xml.Serialization.XmlElementAttribute("ScarfJoint", typeof(ScarfJointType))]
    [System.Xml.Serialization.XmlElementAttribute("SawCut", typeof(SawCutType))]
    [System.Xml.Serialization.XmlElementAttribute("SawContour", typeof(SawContourType))]
    [System.Xml.Serialization.XmlElementAttribute("RoundArch", typeof(RoundArchType))]
    [System.Xml.Serialization.XmlElementAttribute("Dovetail", typeof(DovetailType))]
    [System.Xml.Serialization.XmlElementAttribute("DovetailTenon", typeof(DovetailTenonType))]
    [System.Xml.Serialization.XmlElementAttribute("DovetailMortise", typeof(DovetailMortiseType))]
    [System.Xml.Serialization.XmlElementAttribute("Chamfer", typeof(ChamferType))]
    [System.Xml.Serialization.XmlElementAttribute("RidgeValleyCut", typeof(RidgeValleyCutType))]
    [System.Xml.Serialization.XmlElementAttribute("HipValleyRafterNotch", typeof(HipValleyRafterNotchType))]
    [System.Xml.Serialization.XmlElementAttribute("Slot", typeof(SlotType))]
    [System.Xml.Serialization.XmlElementAttribute("LogHouseHalfLap", typeof(LogHouseHalfLapType))]
    [System.Xml.Serialization.XmlElementAttribute("NailContour", typeof(NailContourType))]
    [System.Xml.Serialization.XmlElementAttribute("JackRafterCut", typeof(JackRafterCutType))]
    [System.Xml.Serialization.XmlElementAttribute("Variant", typeof(VariantType))]
    [System.Xml.Serialization.XmlElementAttribute("GlueArea", typeof(GlueAreaType))]
    [System.Xml.Serialization.XmlElementAttribute("TriangleCut", typeof(TriangleCutType))]
    [System.Xml.Serialization.XmlElementAttribute("StepJointNotch", typeof(StepJointNotchType))]
    [System.Xml.Serialization.XmlElementAttribute("FreeContour", typeof(FreeContourType))]
    [System.Xml.Serialization.XmlElementAttribute("Tenon", typeof(TenonType))]
    [System.Xml.Serialization.XmlElementAttribute("Text", typeof(TextType))]
    [System.Xml.Serialization.XmlElementAttribute("House", typeof(HouseType))]
    [System.Xml.Serialization.XmlElementAttribute("Pocket", typeof(PocketType))]
    [System.Xml.Serialization.XmlElementAttribute("SimpleScarf", typeof(SimpleScarfType))]
    [System.Xml.Serialization.XmlElementAttribute("PlasterArea", typeof(PlasterAreaType))]
    [System.Xml.Serialization.XmlElementAttribute("DoubleCut", typeof(DoubleCutType))]
    public System.Collections.Generic.List<ProcessingBaseType> Items
    {
      get
      {
        return this.itemsField;
      }
      set
      {
        this.itemsField = value;
      }
    }
  }
}

using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BTLxXml
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
  public class BirdsMouthType : ProcessingType
  {
    private OrientationType orientationField;

    private double startXField;

    private double startYField;

    private double startDepthField;

    private double angleField;

    private double inclination1Field;

    private double inclination2Field;

    private double depthField;

    private double widthField;

    private BooleanType widthCounterPartLimitedField;

    private double widthCounterPartField;

    private BooleanType heightCounterPartLimitedField;

    private double heightCounterPartField;

    private BooleanType faceLimitedFrontField;

    private BooleanType faceLimitedBackField;

    private BooleanType leadAngleParallelField;

    private double leadAngleField;

    private BooleanType leadInclinationParallelField;

    private double leadInclinationField;

    private BooleanType rafterNailHoleField;

    public BirdsMouthType()
    {
      this.startXField = 0D;
      this.startYField = 0D;
      this.startDepthField = 20D;
      this.angleField = 90D;
      this.inclination1Field = 45D;
      this.inclination2Field = 135D;
      this.depthField = 20D;
      this.widthField = 0D;
      this.widthCounterPartLimitedField = BooleanType.no;
      this.widthCounterPartField = 120D;
      this.heightCounterPartLimitedField = BooleanType.no;
      this.heightCounterPartField = 120D;
      this.faceLimitedFrontField = BooleanType.no;
      this.faceLimitedBackField = BooleanType.no;
      this.leadAngleParallelField = BooleanType.yes;
      this.leadAngleField = 90D;
      this.leadInclinationParallelField = BooleanType.yes;
      this.leadInclinationField = 90D;
      this.rafterNailHoleField = BooleanType.no;
    }

    public OrientationType Orientation
    {
      get
      {
        return this.orientationField;
      }
      set
      {
        this.orientationField = value;
      }
    }

    public double StartX
    {
      get
      {
        return this.startXField;
      }
      set
      {
        this.startXField = value;
      }
    }

    public double StartY
    {
      get
      {
        return this.startYField;
      }
      set
      {
        this.startYField = value;
      }
    }

    public double StartDepth
    {
      get
      {
        return this.startDepthField;
      }
      set
      {
        this.startDepthField = value;
      }
    }

    public double Angle
    {
      get
      {
        return this.angleField;
      }
      set
      {
        this.angleField = value;
      }
    }

    public double Inclination1
    {
      get
      {
        return this.inclination1Field;
      }
      set
      {
        this.inclination1Field = value;
      }
    }

    public double Inclination2
    {
      get
      {
        return this.inclination2Field;
      }
      set
      {
        this.inclination2Field = value;
      }
    }

    public double Depth
    {
      get
      {
        return this.depthField;
      }
      set
      {
        this.depthField = value;
      }
    }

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

    public BooleanType WidthCounterPartLimited
    {
      get
      {
        return this.widthCounterPartLimitedField;
      }
      set
      {
        this.widthCounterPartLimitedField = value;
      }
    }

    public double WidthCounterPart
    {
      get
      {
        return this.widthCounterPartField;
      }
      set
      {
        this.widthCounterPartField = value;
      }
    }

    public BooleanType HeightCounterPartLimited
    {
      get
      {
        return this.heightCounterPartLimitedField;
      }
      set
      {
        this.heightCounterPartLimitedField = value;
      }
    }

    public double HeightCounterPart
    {
      get
      {
        return this.heightCounterPartField;
      }
      set
      {
        this.heightCounterPartField = value;
      }
    }

    public BooleanType FaceLimitedFront
    {
      get
      {
        return this.faceLimitedFrontField;
      }
      set
      {
        this.faceLimitedFrontField = value;
      }
    }

    public BooleanType FaceLimitedBack
    {
      get
      {
        return this.faceLimitedBackField;
      }
      set
      {
        this.faceLimitedBackField = value;
      }
    }

    public BooleanType LeadAngleParallel
    {
      get
      {
        return this.leadAngleParallelField;
      }
      set
      {
        this.leadAngleParallelField = value;
      }
    }

    public double LeadAngle
    {
      get
      {
        return this.leadAngleField;
      }
      set
      {
        this.leadAngleField = value;
      }
    }

    public BooleanType LeadInclinationParallel
    {
      get
      {
        return this.leadInclinationParallelField;
      }
      set
      {
        this.leadInclinationParallelField = value;
      }
    }

    public double LeadInclination
    {
      get
      {
        return this.leadInclinationField;
      }
      set
      {
        this.leadInclinationField = value;
      }
    }

    public BooleanType RafterNailHole
    {
      get
      {
        return this.rafterNailHoleField;
      }
      set
      {
        this.rafterNailHoleField = value;
      }
    }
  }
}

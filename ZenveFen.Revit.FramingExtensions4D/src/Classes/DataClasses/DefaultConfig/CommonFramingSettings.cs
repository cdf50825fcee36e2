/*
 * Holds framing settings that apply across element types. The plate flag and the stud flag each
 * take on the general UseForAllFramingElements value until they are given their own value.
 */
using System.Windows.Controls;
using System.Xml.Serialization;
using static System.Math;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommonFramingSettings : CommonTypeInfoBase
  {
    public ConfigurationType ConfigType { get; set; }
    
    public bool UseForAllFramingElements { get; set; }

    /// <summary>
    /// Null means "not yet decided". On the first read the getter copies UseForAllFramingElements
    /// into this field and keeps it. After that, the plate flag no longer follows later changes to
    /// the general flag. For example, general true then first read gives true, and setting general
    /// false afterwards still reads true.
    /// </summary>
    private bool? _useForAllFramingElementsPlate = null;
    public bool UseForAllFramingElementsPlate
    {
      get
      {
        if (!_useForAllFramingElementsPlate.HasValue) _useForAllFramingElementsPlate = UseForAllFramingElements;

        return _useForAllFramingElementsPlate.Value;
      }
      set { _useForAllFramingElementsPlate = value; } 
    }

    private bool? _useForAllFramingElementsStud = null;
    public bool UseForAllFramingElementsStud
    {
      get
      {
        // Follows the same lazy copy as the plate flag, independently of it. Reading one of the
        // two flags does not fix the other.
        if (!_useForAllFramingElementsStud.HasValue) _useForAllFramingElementsStud = UseForAllFramingElements;

        return _useForAllFramingElementsStud.Value;
      }
      set { _useForAllFramingElementsStud = value; } 
    }

    public CommonTypeInfoBase HorizontalPlatesTypeInfo { get; set; } = new CommonTypeInfoBase();
    public bool UseHorizontalFaceForGenericSiding { get; set; } = true;

    public bool FramePanels { get; set; } = true;
    
    public CommonFramingSettings() { }

    public static CommonFramingSettings GetConfig()
    {
      return new CommonFramingSettings();
    }

    [XmlIgnore]
    public Autodesk.Revit.DB.Structure.StructuralMaterialType STR_TYPE => GLOBAL_STATE.GetCurrentStructuralMaterialType();

    public void TurnOffUseCommonType()
    {
      // Assigning false directly sets both nullable fields, so the plate and stud flags stay false
      // even if the general flag is later turned back on.
      UseForAllFramingElementsPlate = UseForAllFramingElementsStud = UseForAllFramingElements = false;
    }
  }
}

/*
 * Holds the CNC export options that decide whether labels and commands are inverted, with separate
 * values for roofs and for floors and structural foundations. The per-host methods check the
 * element's category, roofs first, and use the general flag for any other category. The floor and
 * roof label flags start unset and take the general IsInverseLabels value on first read, then keep
 * it. The command flags have no such fallback. Two visibility properties for WPF binding depend on
 * whether the default CNC configuration's type is Howick.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenveFen.Revit.Extentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;

namespace ZenveFen.CncUtils.ExportDestination.Model
{
  public class CncExportCommonConfiguration
  {
    #region FLOOR/ROOF
    /// <summary>
    /// Null means no value has been chosen yet, so the getter fills it from IsInverseLabels once.
    /// </summary>
    private bool? _isInverseLabelsFloor;
    private bool? _isInverseLabelsRoof;
    #endregion FLOOR/ROOF

    
    public bool IsInverseLabels { get; set; }
    
    #region FLOOR/ROOF
    public bool IsInverseLabelsFloor
    {
      get
      {
        // The general flag is copied only on the first read: if IsInverseLabels is true then, this
        // stays true even after IsInverseLabels later becomes false.
        _isInverseLabelsFloor ??= IsInverseLabels;

        return _isInverseLabelsFloor.Value;
      }
      set
      {
        _isInverseLabelsFloor = value;
      }
    }

    public bool IsInverseLabelsRoof
    {
      get
      {
        _isInverseLabelsRoof ??= IsInverseLabels;

        return _isInverseLabelsRoof.Value;
      }
      set
      {
        _isInverseLabelsRoof = value;
      }
    }

    public bool IsInverseLabelsForHost(Autodesk.Revit.DB.Element element)
    {
      if (element.IsElementOfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Roofs))
      {
        return IsInverseLabelsRoof;
      }

      if (element.IsElementOfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Floors,
            Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation))
      {
        return IsInverseLabelsFloor;
      }

      return IsInverseLabels;
    }
    #endregion FLOOR/ROOF
    
    
    public bool IsInverseCommands { get; set; }
    
    #region FLOOR/ROOF
    /// <summary>
    /// Unlike the label flags, these start as false and do not take their value from
    /// IsInverseCommands.
    /// </summary>
    public bool IsInverseCommandsFloor { get; set; }
    
    public bool IsInverseCommandsRoof { get; set; }
    
    public bool IsInverseCommandsForHost(Autodesk.Revit.DB.Element element)
    {
      if (element.IsElementOfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Roofs))
      {
        return IsInverseCommandsRoof;
      }

      if (element.IsElementOfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Floors,
            Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation))
      {
        return IsInverseCommandsFloor;
      }

      return IsInverseCommands;
    }
    #endregion FLOOR/ROOF

    
    public Visibility InverseLabelCheckboxControlVisibility => GetInverseLabelCheckboxControlVisibility();
    
    public Visibility AdditionalSettingsControlVisibility => GetAdditionalSettingsControlVisibility();

    private Visibility GetInverseLabelCheckboxControlVisibility()
    {
      // A new dummy repository is built on every read, so the visibility is worked out again each
      // time a binding asks for it.
      var r = new CncConfigRepositoryDummy().GetDefaultConfig().Item;

      if (r != null)
      {
        var type = r.CNC_Type;

        if (type.IsHowick())
        {
          return Visibility.Visible;
        }
      }

      return Visibility.Collapsed;
    }
    
    private Visibility GetAdditionalSettingsControlVisibility()
    {
      // With only one entry, the result is Visible exactly when the label checkbox is visible.
      var list = new List<Visibility>() { GetInverseLabelCheckboxControlVisibility() };

      if (list.Any((x) =>
      {
        return x == Visibility.Visible;
      }))
      {
        return Visibility.Visible;
      }

      return Visibility.Collapsed;
    }
  }
}

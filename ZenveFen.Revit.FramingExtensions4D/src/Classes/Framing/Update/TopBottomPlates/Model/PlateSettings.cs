/*
 * Plate settings data pairing a connection block with an additional-settings object. The
 * additional settings are created on construction, so Settings starts non-null. A helper derives
 * common type info from the block's first item.
 */
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
   public class PlateSettings
      {

      public CustomConnectionBase Block { get; set; }

      public PlateAdditionalSettings Settings { get; set; } = new PlateAdditionalSettings();
      public CommonTypeInfoBase GetFirstCommonTypeInfoBase()
         {
         // Each null-conditional step returns null when the block, definition, items, first item
         // or type definition is missing; an empty Items list also yields null.
         return Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition?.ToCommonTypeInfoBase();
         }
      }
   }

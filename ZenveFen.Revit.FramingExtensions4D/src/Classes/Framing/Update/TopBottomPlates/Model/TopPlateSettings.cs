/*
 * Adds a public integer row count field to the shared PlateSettings data.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
   public class TopPlateSettings : PlateSettings
      {
      public int RowCount;
      }
}

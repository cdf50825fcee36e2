/*
 * Holds extra plate options as settable properties: an integer count, a slope-rotation flag and a
 * cut type, with the type defaults until set.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
   public class PlateAdditionalSettings
      {
      public int CountOfUncutPlatesThroughOpening { get; set; }

      public bool DoNotRotateBySlope { get; set; }
      public Classes.DataClasses.DefaultConfig.ViewModel.Noggings.BridgingCutType CutType { get; set; }
      }
}

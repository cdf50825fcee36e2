/*
 * Two ridge block options, both true by default, for stud facing and for keeping only one highest
 * ridge.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeBlockSettings
    {
        public bool RotateFacingOfStudToOutsideOfFrame { get; set; } = true;
        public bool AllowOnlyOneHighestRidge { get; set; } = true;

        public RidgeBlockSettings()
        {
        }
    }
}

/*
 * Gives why a configuration form is shown: to modify the type, an instance, or the type before an
 * instance is placed.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum FormShowReason
    {
        ModifyTypeConfiguration = 0,

        ModifyInstanceConfiguration = 1,

        ModifyTypeBeforePlacingInstanceConfiguration = 2,
    }
}

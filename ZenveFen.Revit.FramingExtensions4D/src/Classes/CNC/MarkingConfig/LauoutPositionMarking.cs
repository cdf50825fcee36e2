/*
 * Supplies a markup-extension value that lists every member of the enum type given to the
 * constructor. Each member is paired with its localized text from GetMultilanguageString, and the
 * result is an EnumerationMember array in the order Enum.GetValues returns.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
    using System;
    using System.Linq;

    public class LauoutPositionMarking : MultilangEnumerationExtension
    {
        public LauoutPositionMarking(Type enumType) : base(enumType)
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var values = Enum.GetValues(this.EnumType);
            return (from enumValue in values.Cast<object>()
                    select new EnumerationMember
                    {
                        Value = enumValue,
                        Description = this.GetMultilanguageString(enumValue)
                    }).ToArray();
        }
    }
}

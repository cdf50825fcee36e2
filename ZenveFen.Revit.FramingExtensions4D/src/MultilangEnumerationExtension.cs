using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;

namespace ZenveFen.Revit.FramingExtensions4D
{
    /// <summary>
    /// Lists the values of an enum, each with its text in the current language, as the items of a
    /// list in XAML. The text of a value is its description (the localized one where the member
    /// is marked so), or its name; kinds of this extension read other marks.
    /// </summary>
    public class MultilangEnumerationExtension : MarkupExtension
    {
        private readonly bool _sortByDescription;

        public MultilangEnumerationExtension(Type enumType) : this(enumType, true)
        {
        }

        /// <summary>
        /// With sortByDescription the items come in the order of their texts; else in the order of
        /// the values.
        /// </summary>
        public MultilangEnumerationExtension(Type enumType, bool sortByDescription)
        {
            EnumType = Nullable.GetUnderlyingType(enumType) ?? enumType;
            _sortByDescription = sortByDescription;
        }

        public Type EnumType { get; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var members = Enum.GetValues(EnumType).Cast<object>()
                .Select(value => new EnumerationMember { Value = value, Description = GetMultilanguageString(value) });
            if (_sortByDescription)
                members = members.OrderBy(member => member.Description);
            return members.ToArray();
        }

        public virtual string GetMultilanguageString(object enumValue)
        {
            return Forms.MarkupExtensions.MultilangEnumerationConv.GetMultilanguageString(enumValue);
        }

        /// <summary>
        /// An item of the list.
        /// </summary>
        public class EnumerationMember : Forms.MarkupExtensions.EnumerationExtension.EnumerationMember
        {
        }
    }
}

/*
 * Turns a stored JoinItemAllignType into an EnumerationMember that pairs the enum value with its
 * multilanguage description, and unwraps the selected member back to the enum when the binding
 * writes back. As a MarkupExtension that returns itself, it can be used inline in XAML.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
	public class AllignTypeConverter : MarkupExtension, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A new member is built on every call from the incoming value.
			MultilangEnumerationExtension.EnumerationMember itemType = new MultilangEnumerationExtension.EnumerationMember();
			JoinItemAllignType type;
			// Parsing goes through the value's string form, so a boxed enum or its name both
			// parse. If parsing fails, type keeps the enum's default value.
			Enum.TryParse(System.Convert.ToString(value), out type);
			itemType.Value = type;
			itemType.Description = MultilangEnumerationConv.GetMultilanguageString(type);
			return itemType;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			MultilangEnumerationExtension.EnumerationMember itemType = value as MultilangEnumerationExtension.EnumerationMember;
			JoinItemAllignType allignType = (JoinItemAllignType)itemType.Value;
			return allignType;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}

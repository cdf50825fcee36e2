/*
 * Supplies localized text through Ac.Mui.Localization, both as a XAML markup extension and as a
 * binding converter. As a markup extension, it translates Key and wraps the result in Prefix and
 * Postfix. As a converter, it translates the bound value instead. Conversion back is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Ac.Mui;

namespace ZenveFen.CncWood.Forms.Converters
{
    public class TranslateExtension : MarkupExtension, IValueConverter
    {
        private string _postfix = "";
        private string _prefix = "";
        private string _key;
        private string _defaultValue;

        public TranslateExtension()
        {
        }

        public TranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }

        [ConstructorArgument("prefix")]
        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// The default-value overload is used only when DefaultValue is set. For example, Prefix
        /// "(" with Postfix ")" around a translation "Width" gives "(Width)".
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_defaultValue != null)
            {
                return _prefix + Ac.Mui.Localization.GetString(_key, _defaultValue) + _postfix;
            }
            else
            {
                return _prefix + Ac.Mui.Localization.GetString(_key) + _postfix;
            }
        }

        /// <summary>
        /// The bound value is the key and the converter parameter is the fallback text. Both must
        /// be non-null, because ToString is called on each.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Ac.Mui.Localization.GetString(value.ToString(), parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * XAML markup extension that turns a translation key into a binding to the Value property of a new
 * TranslationData for that key.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ZenveFen.Revit.FramingExtensions4D.Translation
{
    public class TranslateExtension : MarkupExtension
    {
        private string _key;

        public TranslateExtension(string key)
        {
            _key = key;
        }

        /// <summary>
        /// ConstructorArgument maps Key to the constructor's key parameter for XAML serialization.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key
        {
            get{return _key;}
            set{ _key = value;}
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            Binding binding = new Binding("Value")
            {
                Source = new TranslationData(_key)
            };

            // The binding's own ProvideValue result is returned, so the target property stays
            // bound instead of getting a one-time value.
            return binding.ProvideValue(serviceProvider);
        }
    }
}

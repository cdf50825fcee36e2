using System;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Translation
{
    /// <summary>
    /// The one place where the windows' texts are translated: asks its provider (the product's
    /// string table unless another is set) and tells the texts shown when the language changes.
    /// </summary>
    public class TranslationManager
    {
        private static TranslationManager _instance;

        public static TranslationManager Instance => _instance ?? (_instance = new TranslationManager());

        public event EventHandler LanguageChanged;

        public ITranslationProvider TranslationProvider { get; set; } = new ResxTranslationProvider();

        /// <summary>
        /// The two-letter language of the texts; setting another one refreshes the texts shown.
        /// </summary>
        public string CurrentLanguage
        {
            get => Localization.Language;
            set
            {
                if (value == Localization.Language) return;
                Localization.Language = value;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The text of the key; a key without text shows as !key!, so that it is seen.
        /// </summary>
        public object Translate(string key)
        {
            return TranslationProvider?.Translate(key) ?? $"!{key}!";
        }
    }
}

/*
 * Gives a binding the text of one key and refreshes it on a language change: the constructor
 * subscribes through LanguageChangedEventManager, and each event raises PropertyChanged for Value.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Translation
{
    /// <summary>
    /// The translated text of one key, as a binding source: Value changes when the language does.
    /// </summary>
    public class TranslationData : IWeakEventListener, INotifyPropertyChanged
    {
        private readonly string _key;

        public TranslationData(string key)
        {
            _key = key;
            LanguageChangedEventManager.AddListener(TranslationManager.Instance, this);
        }

        /// <summary>
        /// Not cached: each read asks TranslationManager anew, so the change notice alone is enough
        /// to refresh the text.
        /// </summary>
        public object Value => TranslationManager.Instance.Translate(_key);

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Events from any other manager are not handled here and are reported so by returning
            // false.
            if (managerType != typeof(LanguageChangedEventManager)) return false;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            return true;
        }
    }
}

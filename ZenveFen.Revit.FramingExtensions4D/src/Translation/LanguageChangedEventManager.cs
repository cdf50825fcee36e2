/*
 * Passes a TranslationManager's LanguageChanged event to listeners through WPF's weak event
 * pattern, so the manager holds no strong reference to them. Listeners register via AddListener
 * and RemoveListener, and the base class calls StartListening and StopListening to hook the real
 * event.
 */
using System;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Translation
{
    public class LanguageChangedEventManager : WeakEventManager
    {
        public static void AddListener(TranslationManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(TranslationManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            // DeliverEvent hands the event on to each listener still registered for this sender.
            DeliverEvent(sender, e);
        }

        /// <summary>
        /// The base class calls this when a source gets its first listener; the cast throws if the
        /// source is not a TranslationManager.
        /// </summary>
        protected override void StartListening(object source)
        {
            TranslationManager tm = (TranslationManager)source;
            tm.LanguageChanged += OnLanguageChanged;
        }
        protected override void StopListening(object source)
        {
            TranslationManager tm = (TranslationManager)source;
            tm.LanguageChanged -= OnLanguageChanged;
        }

        private static LanguageChangedEventManager CurrentManager
        {
            get
            {
                // The base class keeps one manager per manager type, looked up by this type.
                Type managerType = typeof(LanguageChangedEventManager);
                LanguageChangedEventManager manager =
                    (LanguageChangedEventManager)GetCurrentManager(managerType);

                // at first use, create and register a new manager
                if (manager == null)
                {
                    manager = new LanguageChangedEventManager();
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }
    }
}

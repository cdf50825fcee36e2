/*
 * Stores two tree-filter flags as XML and announces every change of them through the Prism event
 * aggregator. Get always returns Some: if deserialization yields no instance of the right type, it
 * returns a default instance with both flags false. Save writes the whole model. Each setter
 * publishes the model itself, but only after SetEventAgregator has been called, so an instance
 * just read from XML stays silent until it is wired up. HideLineBasedVisibility is computed from
 * the global tool type and is excluded from the XML.
 */
using System.Xml.Serialization;
using Prism.Events;
using System.Windows;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.CollectionExtensions;
using ZenveFen.Utilities;
using ZenveFen.Revit.WPFStyles.Base;

using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class FilterSmartDetailsTreeViewModelRepository : ISingularRepositoryWithMaybe<FilterSmartDetailsTreeViewModel>
    {
        /// <summary>
        /// Used by both the deserialize and serialize calls, so Get reads back exactly what Save
        /// wrote.
        /// </summary>
        const string FileName = "FilterTreeViewSettings.xml";

        public Maybe<FilterSmartDetailsTreeViewModel> Get()
        {
            var f = new FilterSmartDetailsTreeViewModel();
            // The `as` cast gives null when nothing was read or the object has another type, so
            // the default `f` is kept.
            var model = AppDomainUtils.ApplicationData.DeserializeXml(typeof(FilterSmartDetailsTreeViewModel), FileName) as FilterSmartDetailsTreeViewModel;
            if (model != null)
                f = model;

            return Maybe<FilterSmartDetailsTreeViewModel>.Some(f);
        }

        public void Save(FilterSmartDetailsTreeViewModel model)
        {
            AppDomainUtils.ApplicationData.SerializeXml(model, FileName);
        }
    }

    public class FilterSmartDetailsTreeViewModelChangedEvent : PubSubEvent<FilterSmartDetailsTreeViewModel> { }

    public class FilterSmartDetailsTreeViewModel : BindableBase
    {
        bool _hideLineBased;
        public bool HideLineBased
        {
            get => _hideLineBased;
            set
            {
                // Publishing below runs on every set, whether or not the value actually changed.
                SetProperty(ref _hideLineBased, value);
                AnyPropertyChanged();
            }
        }

        bool _showOnlyNodesWithInsertDetails;
        public bool ShowOnlyNodesWithInsertDetails
        {
            get => _showOnlyNodesWithInsertDetails;
            set
            {
                SetProperty(ref _showOnlyNodesWithInsertDetails, value);
                AnyPropertyChanged();
            }
        }

        [XmlIgnore]
        public Visibility HideLineBasedVisibility
        {
            get
            {
                // Read fresh on each get and never raised as a property change, so bindings see a
                // new tool type only when they re-read it.
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Private fields are not written by XmlSerializer, so a deserialized instance has this
        /// null.
        /// </summary>
        IEventAggregator _eventAggregator;

        public FilterSmartDetailsTreeViewModel()
        {
        }

        public void SetEventAgregator(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        private void AnyPropertyChanged()
        {
            // The null-conditional makes publishing a no-op until SetEventAgregator has supplied
            // an aggregator.
            _eventAggregator?.GetEvent<FilterSmartDetailsTreeViewModelChangedEvent>().Publish(this);
        }
    }
}

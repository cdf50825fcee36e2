/*
 * Keeps the chosen frame ordering as a persisted Guid string and builds an OrderByViewModel for it
 * on demand. The view model is created the first time OrderByVM is read, using a private event
 * aggregator whose ItemChangedEvent feeds the new selection back into Guid.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Events;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.Ordering.ViewModel;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.WPFStyles.Base;
using Autodesk.Revit.DB;
using Prism.Events;

namespace ZenveFen.CncWood.ExporterConfiguration.OrderFramesBy
{
    public class FramesOrderBy : BindableBase
    {
        private IEventAggregator _eventAggregator;

        private OrderByViewModel<Element> _orderByVm;

        [XmlIgnore]
        public OrderByViewModel<Element> OrderByVM
        {
            get
            {
                // Reading this property runs Init once, so OrderByCollectionProvider and Guid must
                // be set before the first read.
                if (_orderByVm == null) Init();
                return _orderByVm;
            }
            set
            {
                SetProperty(ref _orderByVm, value);
            }
        }

        [XmlIgnore]
        public IProvider<List<IOrderBy<List<Element>>>> OrderByCollectionProvider { get; set; }
        /// <summary>
        /// This key is passed to the view model on Init and is overwritten whenever the selected
        /// item changes.
        /// </summary>
        public string Guid { get; set; } = "7ED87C8E-D77D-470C-8C4D-5C4E72BBACC6";
        
        public void Init()
        {
            // Each call replaces the aggregator, so a repeated Init discards the earlier
            // subscription along with the earlier view model.
            _eventAggregator = new EventAggregator();
            SubscribeEvents();
            OrderByVM = new OrderByViewModel<Element>(Guid, _eventAggregator, OrderByCollectionProvider, ParamInfoGuids.Id_Param);
        }

        void SubscribeEvents()
        {
            _eventAggregator.GetEvent<ItemChangedEvent<IOrderBy<List<Element>>>>()
                .Subscribe(OrderByItemChanged);

        }

        void OrderByItemChanged(IOrderBy<List<Element>> orderByItem)
        {
            // A null item sets Guid to null, and that null is what a later Init would pass on.
            Guid = orderByItem?.Guid;
        }
    }
}

/*
 * Lets the user choose which configuration groups a ConfigurationGroup model belongs to, and add
 * or remove groups in a repository. Each stored group becomes a ConfigurationGroupItemVm row,
 * marked selected when the model already contains it. The rows publish through a private event
 * aggregator, and this view model subscribes to it in its constructor. Selection changes rewrite
 * the model's Groups from the selected rows, and name changes also save the repository. New and
 * Delete change the repository and then rebuild Items from it, which replaces every row object.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    using ConfigurationGroup = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations.ConfigurationGroup;

    public class ConfigurationGroupVm : BindableBase
    {
        private ConfigurationGroup _model;
        private ObservableCollectionEx<ConfigurationGroupItemVm> _items;
        private ICommand _newCommand;
        private ICommand _deleteCommand;
        private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _availableGroupsRepository;
        /// <summary>
        /// Each instance has its own aggregator, so only the rows built here reach these handlers.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = new EventAggregator();

        public string DisplayColumnCaption { get; set; } = Localization.GetString("globalCaptionConfigurationGroup");
        public string SelectColumnCaption { get; set; } = Localization.GetString("globalCaptionAssignConfigurationToGroup");

        public ConfigurationGroupVm(ConfigurationGroup model, IRepositoryWithMaybe<ConfigurationGroupItem> availableGroupsRepository)
        {
            _availableGroupsRepository = availableGroupsRepository;
            _model = model;
            _items = GetAvailableConfigurationGroups(model);

            _eventAggregator.GetEvent<ConfigurationGroupItemIsSelectedChangedEvent>().Subscribe(GroupItemIsSelectedChanged);
            _eventAggregator.GetEvent<ConfigurationGroupItemNameChangedEvent>().Subscribe(GroupNameChanged);
        }


        public ConfigurationGroup Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public ObservableCollectionEx<ConfigurationGroupItemVm> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public ICommand NewCommand
        {
            get
            {
                if (_newCommand == null)
                {
                    _newCommand = new RelayCommandWithRS(param => New());
                }
                return _newCommand;

            }
        }


        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new RelayCommandWithRS(param => Delete(param));
                }
                return _deleteCommand;
            }
        }


        public void New()
        {
            var name = "New Group";
            var i = 1;
            // Finds the first free name: "New Group", then "New Group2", since ++i makes the first
            // suffix 2; if both exist, the result is "New Group3".
            while (_availableGroupsRepository.Get(name).Value != null)
            {
                name = "New Group" + ++i;
            }
            var newGroup = new ConfigurationGroupItem(Guid.NewGuid().ToString(), name);
            _availableGroupsRepository.Save(newGroup);
            // Rebuilds every row so the new group shows up; old row objects and their
            // IsSelectedInUi flags are dropped.
            Items = GetAvailableConfigurationGroups(_model);
        }

        private ObservableCollectionEx<ConfigurationGroupItemVm> GetAvailableConfigurationGroups(ConfigurationGroup model)
        {
            var items = _availableGroupsRepository.Get()
                .Select(x => new ConfigurationGroupItemVm(x, model.ContainsGroup(x), _eventAggregator)).ToList();

            return new ObservableCollectionEx<ConfigurationGroupItemVm>(items);
        }

        public void Delete(object param)
        {
            // Only the first highlighted row is deleted, and nothing happens when no row is
            // highlighted.
            var itemToDelete = Items.FirstOrDefault(x => x.IsSelectedInUi);
            if (itemToDelete != null)
            {
                _availableGroupsRepository.Delete(itemToDelete.Item);
                Items = GetAvailableConfigurationGroups(_model);
                // The rebuilt rows no longer hold the deleted group, so rewriting Groups also
                // drops it from the model.
                GroupItemIsSelectedChanged();
            }
        }


        public void GroupItemIsSelectedChanged()
        {
            // Replaces Groups with a new list of the selected rows' items, in the order of Items.
            _model.Groups = Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();
        }

        public void GroupNameChanged()
        {
            // Same rewrite as on a selection change, followed by a repository save.
            _model.Groups = Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();
            // The renamed item is the repository's own, so Save(null) writes the whole list.
            _availableGroupsRepository.Save(null);
        }

    }
}

/*
 * These view models present a numbering setup configuration for editing, and they write every
 * change straight into the model objects they wrap. NumberingSetupConfigurationVm creates one sort
 * mark group for each of four element sets: structural framing, structural connections, the tool's
 * host category and parts. It also creates view models for sort and numbering and for the sort
 * mark link, then fills each group's combobox with sort mark configurations read from the linked
 * path. The Prism event aggregator ties them together. SortMarkLinkVm publishes a path-changed
 * event when the location type or linked item changes. The setup view model then refills every
 * list and publishes a found or none-found event, which SortMarkLinkVm turns into the visibility
 * of a warning.
 */
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Ac.Mui;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Library;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel {
            /// <summary>
            /// The child view models wrap sub-objects of the same model, so no separate save step
            /// copies their edits back into _model.
            /// </summary>
            public class NumberingSetupConfigurationVm  {
            private NumberingSetupConfiguration _model;
            private readonly Document _doc;
            private IEventAggregator _eventAggregator;
            public NumberingSetupConfiguration Model {
                get { return _model; }
                set { _model = value; }
            }

            

            public SortElementsBySortMarkConfigurationVm SortStrFamings { get; set; }
            public SortElementsBySortMarkConfigurationVm SortStrConnections { get; set; }
            public SortElementsBySortMarkConfigurationVm SortFrameHosts { get; set; }
            public SortElementsBySortMarkConfigurationVm SortParts { get; set; }
           
            public SortAndNumberingConfigurationVm SortAndNumbering { get; set; }
            public SortMarkLinkVm LinkToSortMark { get; set; }



            /// <summary>
            /// The child view models must exist before the first SortMarkConfigurationsPathChanged
            /// call, because it fills their ComboboxSource and reads its counts. LinkToSortMark
            /// subscribes to the found and none-found events in its own constructor, so the warning
            /// state is already set by the first fill.
            /// </summary>
            public NumberingSetupConfigurationVm(NumberingSetupConfiguration model, Document doc, IEventAggregator eventAggregator) {
                _eventAggregator = eventAggregator;
                _doc = doc;
                _model = model;

                SortStrFamings = new SortElementsBySortMarkConfigurationVm(_model.SortStrFamings);
                SortStrConnections = new SortElementsBySortMarkConfigurationVm(_model.SortStrConnections);
                SortFrameHosts = new SortElementsBySortMarkConfigurationVm(_model.SortFrameHosts);
                SortParts = new SortElementsBySortMarkConfigurationVm(_model.SortParts);
                SortParts.GroupBoxHeaderDisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostPartsSortMark");
                SortAndNumbering = new SortAndNumberingConfigurationVm(_model.SortAndNumbering);
                LinkToSortMark = new SortMarkLinkVm(_model.LinkToSortMark, eventAggregator);

                SortMarkConfigurationsPathChanged();
                // Unsubscribing first keeps this instance's handler from being registered twice if
                // the same aggregator is reused.
                _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Unsubscribe(SortMarkConfigurationsPathChanged);
                _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Subscribe(SortMarkConfigurationsPathChanged);
            }

            /// <summary>
            /// Each list always starts with the inserted "none" entry, so a count above 1 means at
            /// least one real configuration. Counts of 1, 1, 2, 1 publish the found event, and four
            /// counts of 1 publish the none-found event.
            /// </summary>
            public void SortMarkConfigurationsPathChanged() {
                FillComboboxSource(SortStrFamings, BuiltInCategory.OST_StructuralFraming, _doc);
                FillComboboxSource(SortStrConnections, BuiltInCategory.OST_StructConnections, _doc);
                // The host group reads configurations for whatever category the current tool
                // reports, not a fixed category.
                FillComboboxSource(SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool(), _doc);
                FillComboboxSource(SortParts, BuiltInCategory.OST_Parts, _doc);
                if (SortStrFamings.ComboboxSource.Count > 1 
                    || SortStrConnections.ComboboxSource.Count > 1
                    || SortFrameHosts.ComboboxSource.Count > 1
                    || SortParts.ComboboxSource.Count > 1) {
                    _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Publish();
                } else {
                    _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Publish();
                }
            }

            /// <summary>
            /// The group's bound source is replaced by a fresh list, passing through null first.
            /// </summary>
            private void FillComboboxSource(SortElementsBySortMarkConfigurationVm groupOfSortMarkConfigs, BuiltInCategory bic, Document doc) {
                groupOfSortMarkConfigs.ComboboxSource = null;
                groupOfSortMarkConfigs.ComboboxSource = GetSortMarkConfigurationsForCategory(doc, bic);

                if (groupOfSortMarkConfigs.Items.Any()) {
                    // Assigning each Id to itself runs the Id setter. Where that raises
                    // PropertyChanged for "Id", the group re-applies its read-only rule and syncs
                    // names against the new list.
                    groupOfSortMarkConfigs.Items.ForEach(x => { x.Item.Id = x.Item.Id;});
                }
            }


           

            /// <summary>
            /// Builds the combobox source for one category. Each configuration is mapped to its
            /// GUID and name, entries with id "-1" are dropped, and the rest are sorted by name.
            /// For configurations "B" and "A" the result is [none, A, B]. Any exception while
            /// reading leaves just the none entry, so the list is never empty.
            /// </summary>
            private ObservableCollection<DisplayModel> GetSortMarkConfigurationsForCategory(Document doc, BuiltInCategory bic) {
                ObservableCollection<DisplayModel> result = new ObservableCollection<DisplayModel>();
                try {
                    SMConfigRepository smConfigRepository = new SMConfigRepository(_model.LinkToSortMark.GetPath(), Category.GetCategory(doc, bic), "", false, true, SmConfigType.SmForFoundation);
                    result = new ObservableCollection<DisplayModel>(smConfigRepository.Configurations.Select(x => new DisplayModel(x.Item.ConfigurationGUID, x.Item.ConfigurationName))
                        .Where(x => x.Id != "-1")
                        .OrderBy(x => x.Name).ToList());
                } catch {}
                // The "-1" entry is the placeholder that SortElementsBySortMarkConfigurationVm
                // treats as unselectable.
                result.Insert(0, new DisplayModel("-1", Localization.GetString("cNone")));
                return result;
            }
        }

            /// <summary>
            /// Enforces that at most one framing sort type is selected at a time, and leaves the
            /// other numbering items free.
            /// </summary>
            public class SortAndNumberingConfigurationVm {
                public SortAndNumberingConfiguration Model { get; set; }

                public SortAndNumberingConfigurationVm(SortAndNumberingConfiguration model) {
                    Model = model;
                    // Handlers are attached only to items present at construction, so items in a
                    // list assigned later through the Items setter are not watched.
                    model.Items.ForEach(x=> { x.PropertyChanged += IsSelectedChanged;});
                }

                public List<MultiSelectSortNumberItemModel> Items {
                    get { return Model.Items; }
                    set { Model.Items = value; }
                }




                /// <summary>
                /// Only a change to IsSelected that turns a framing item on triggers this. The
                /// other framing types are then switched off. Deselecting re-enters this handler,
                /// but with IsSelected false it does nothing, so there is no cascade. Items are
                /// compared by their type value, so another entry of the same type stays as it is.
                /// </summary>
                private void IsSelectedChanged(object sender, PropertyChangedEventArgs e) {
                    if (e.PropertyName == nameof(MultiSelectSortNumberItemModel.IsSelected)) {
                        MultiSelectSortNumberItemModel item = sender as MultiSelectSortNumberItemModel;
                        if (item != null && item.IsSelected && IsFraming(item)) {
                            Model.Items.Where(IsFraming).Where(x => x.Item != item.Item).ForEachExt(x => x.IsSelected = false);
                        }
                    }
                }

                /// <summary>
                /// Exactly these four types count as framing sorts for the exclusivity rule above.
                /// </summary>
                private static bool IsFraming(MultiSelectSortNumberItemModel item) {
                    return item.Item==SortAndNumberingType.SortStrFramingByAssemblyName
                        || item.Item==SortAndNumberingType.SortStrFramingById
                        || item.Item==SortAndNumberingType.SortStrFramingByWallMark
                        || item.Item==SortAndNumberingType.SortStructuralFramingFromStartToEnd;
                }
            }


            /// <summary>
            /// Wraps one group of selectable sort mark configurations. The display-only properties
            /// are XmlIgnore so that serialization skips them. The header defaults to the host
            /// caption, and the setup view model overrides it for parts.
            /// </summary>
            public class SortElementsBySortMarkConfigurationVm : Revit.WPFStyles.Base.BindableBase {
                private readonly SortElementsBySortMarkConfiguration _model;
                private string _groupBoxHeaderDisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostSortMark");
                [XmlIgnore]
                public string GroupBoxHeaderDisplayName {
                    get { return _groupBoxHeaderDisplayName; }
                    set { _groupBoxHeaderDisplayName = value; }
                }

                [XmlIgnore]
                public string DisplayColumnCaption { get; set; } = FramingLocalizationUtils.GetString("globalCaptionSortMarkConfig");

                private ObservableCollection<DisplayModel> _comboboxSource;
                [XmlIgnore]
                public ObservableCollection<DisplayModel> ComboboxSource {
                    get {return _comboboxSource;}
                    // SetProperty raises change notification so that the bound combobox picks up a
                    // refilled list.
                    set {SetProperty(ref _comboboxSource, value); }
                }

                public List<PersistableConfigurationSelectItemModel> Items {
                    get { return _model.Items;}
                    set { _model.Items = value;}
                }

                /// <summary>
                /// Each item's inner Item is watched for Id changes, and the read-only rule is
                /// applied once up front so that items loaded with id "-1" start unselectable.
                /// </summary>
                public SortElementsBySortMarkConfigurationVm(SortElementsBySortMarkConfiguration model) {
                    _model = model;
                    _model.Items.ForEach(x => { x.Item.PropertyChanged += ItemPropertyChanged; });
                    _model.Items.ForEach(DoNotAllowToSelectNoneItems);
                }

                /// <summary>
                /// A change to one item's Id re-checks every item in the group, not only the
                /// sender, and then copies display names from ComboboxSource.
                /// </summary>
                private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
                    if (e.PropertyName == "Id") {
                        _model.Items.ForEach(DoNotAllowToSelectNoneItems);
                        _model.Items.ForEach(SyncNameWithId);
                    }
                }

                /// <summary>
                /// An item pointing at the "-1" none entry becomes read-only and unselected. It is
                /// only deselected when it switches to read-only, so an item that is already
                /// read-only is not touched again. Any other Id makes the item editable again. Null
                /// entries are skipped.
                /// </summary>
                private void DoNotAllowToSelectNoneItems(PersistableConfigurationSelectItemModel persistableConfigurationSelectItemModel) {
                    if (persistableConfigurationSelectItemModel != null) {
                        if (persistableConfigurationSelectItemModel.Item.Id == "-1") {
                            if (persistableConfigurationSelectItemModel.IsReadOnly == false) {
                                persistableConfigurationSelectItemModel.IsReadOnly = true;
                                persistableConfigurationSelectItemModel.IsSelected = false;
                            }
                        } else if (persistableConfigurationSelectItemModel.IsReadOnly) {
                            persistableConfigurationSelectItemModel.IsReadOnly = false;
                        }
                    }
                }

                /// <summary>
                /// The name is kept in step with the chosen entry because PartsSorter falls back to
                /// matching configurations by name when the GUID is not found. An Id that is not in
                /// the list leaves the name unchanged.
                /// </summary>
                private void SyncNameWithId(PersistableConfigurationSelectItemModel persistableConfigurationSelectItemModel) {
                    DisplayModel displayModel=ComboboxSource.FirstOrDefault(x => x.Id==persistableConfigurationSelectItemModel.Item.Id);
                    if (displayModel!=null) persistableConfigurationSelectItemModel.Item.Name = displayModel.Name;
                }
            }


            /// <summary>
            /// Edits where sort mark configurations are read from and shows a warning when none are
            /// found. Every change it makes to the location or linked path is announced through the
            /// path-changed event.
            /// </summary>
            public class SortMarkLinkVm : Revit.WPFStyles.Base.BindableBase {
                private SortMarkLink _model;
                private readonly Document _doc;
                private readonly IEventAggregator _eventAggregator;

                public SortMarkLink Model {
                    get {return _model;}
                    set {_model = value;}
                }

                public SortMarkConfigurationsLocation ConfigurationLocationType {
                    get { return _model.ConfigurationLocationType; }
                    set {
                        // The model is updated before publishing so that the setup view model
                        // rereads the configurations from the new location.
                        _model.ConfigurationLocationType = value;
                        _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Publish();
                        OnPropertyChanged(nameof(ConfigurationLocationType));
                        
                    }
                }

                /// <summary>
                /// This value is computed from the model on each read and raises no change
                /// notification of its own.
                /// </summary>
                public string UserSortMarkConfigurationPath {
                    get { return _model.GetUserSortMarkPath(); }
                }


                


                private Revit.WPFStyles.Base.RelayCommand _tryToAutoDetectSortMarkCommand;
                public Revit.WPFStyles.Base.RelayCommand TryToAutoDetectSortMarkCommand {
                    get {
                        // The command is created lazily once. On success the detected path goes
                        // into the first link item, and raising its Item change makes
                        // LinkToSortMarkChanged publish the path-changed event, which refreshes
                        // every list. On failure a warning message is shown and nothing changes.
                        return _tryToAutoDetectSortMarkCommand ?? (_tryToAutoDetectSortMarkCommand = new Revit.WPFStyles.Base.RelayCommand(
                                   (x) => 
                                   {
                                       if (NumberingSetupConfiguration.AutoDetectSortMarkPath(out string value)) {
                                            _model.Items.FirstOrDefault().Item = value;
                                            _model.Items.FirstOrDefault().OnPropertyChanged(nameof(MultiSelectItemWithBrowseCommandModel.Item));
                                        } else {
                                            MessageBoxUtilities.ShowMessage( "Sort Mark tool not found." ,System.Windows.Forms.MessageBoxIcon.Warning, true);
                                        }
                                   }
                               ));
                    }
                }

                public SortMarkLinkVm(SortMarkLink model, IEventAggregator eventAggregator) {
                    _eventAggregator = eventAggregator;
                    _model = model;
                    // Only the first link item is watched, matching the item that the auto-detect
                    // command writes to.
                    _model.Items.FirstOrDefault().PropertyChanged += LinkToSortMarkChanged;
                    _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Unsubscribe(SortMarkConfigurationsSomeConfigurationsFound);
                    _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Subscribe(SortMarkConfigurationsSomeConfigurationsFound);
                    _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Unsubscribe(SortMarkConfigurationsNoneConfigurationsFound);
                    _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Subscribe(SortMarkConfigurationsNoneConfigurationsFound);
                }

                /// <summary>
                /// The warning stays hidden until a none-found event arrives.
                /// </summary>
                private Visibility _sortMarkConfigsNotFoundVisibility = Visibility.Collapsed;
                private void LinkToSortMarkChanged(object o, PropertyChangedEventArgs e) {
                    // Only a change to the linked Item counts as a path change; other property
                    // changes on the item are ignored.
                    if (e.PropertyName == "Item") {
                        _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Publish();
                    }
                }
                public void SortMarkConfigurationsSomeConfigurationsFound() {
                    SortMarkConfigsNotFoundVisibility = Visibility.Collapsed;
                }

                public void SortMarkConfigurationsNoneConfigurationsFound() {
                    SortMarkConfigsNotFoundVisibility = Visibility.Visible;
                }

                public Visibility SortMarkConfigsNotFoundVisibility {
                    get { return _sortMarkConfigsNotFoundVisibility; }
                    set { SetProperty(ref _sortMarkConfigsNotFoundVisibility, value); }
                }
            }


    }

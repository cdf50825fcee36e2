/*
 * Sets up the category-grouping data context and the configuration combo box of a configuration
 * view. The constructor unsubscribes and then subscribes this instance to the
 * current-category-changed event; the handler has an empty body. Init works out a category display
 * name, binds a new ConfigurationsGroupingByCategory to the container, and selects a
 * configuration. When an element's configuration is given and the view is not in update mode, that
 * configuration replaces the combo's items.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZenveFen.Repository.Common;
using Ac.Mui;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsConfigurationGroupingByCategoryManager
    {
        private readonly ComboBox _cbConfigs;
        private readonly bool _isUpdate;
        private readonly FrameworkElement _uiContainer;
        private readonly IEventAggregator _eventAggregator;

        public SmartDetailsConfigurationGroupingByCategoryManager(FrameworkElement uiContainer, ComboBox cbConfigs,
            bool isUpdate, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _uiContainer = uiContainer;
            _cbConfigs = cbConfigs;
            _isUpdate = isUpdate;

            _eventAggregator.GetEvent<SmartDetailsConfgurationViewCurrentCategoryChangedEvent>().Unsubscribe(CurrentCategoryChanged);
            _eventAggregator.GetEvent<SmartDetailsConfgurationViewCurrentCategoryChangedEvent>().Subscribe(CurrentCategoryChanged);
        }

        private void CurrentCategoryChanged()
        {
        }

        public void Init(DeserializedObjectFromFile<SmartDetailsConfiguration> defaultCurrent, SmartDetailsConfiguration externalConfigFromElement = null)
        {
            var categoryToModify = GetCategoryToModify(defaultCurrent, externalConfigFromElement);

            _uiContainer.DataContext = new ConfigurationsGroupingByCategory(categoryToModify);
            // The null-conditional selects null when there is no default configuration.
            _cbConfigs.SelectedItem = defaultCurrent?.Item;

            // With exactly one item, that item is selected and Init returns early, so the
            // element-configuration replacement below is skipped.
            if (_cbConfigs.Items.Count == 1)
            {
                _cbConfigs.SelectedIndex = 0;

                return;
            }

            if (externalConfigFromElement != null && !_isUpdate) //this is for smart structural framing discrimination
            {
                var list = new List<SmartDetailsConfiguration>
                {
                    externalConfigFromElement
                };

                // Replaces the combo's items with just the element's configuration, so index 0 is
                // that configuration.
                _cbConfigs.ItemsSource = list;

                _cbConfigs.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Starts from the localized walls caption and takes the default configuration's category
        /// when one is present. Every result passes through the folder-name-to-display-name
        /// conversion. Example: in update mode, with default category "A" and element category "B",
        /// the result is the converted "B".
        /// </summary>
        private string GetCategoryToModify(DeserializedObjectFromFile<SmartDetailsConfiguration> defaultCurrent, SmartDetailsConfiguration externalConfigFromElement)
        {
            var result = Localization.GetString("globalCaptionWalls");

            if (defaultCurrent != null && defaultCurrent.Item != null)
            {
                // The wrapper may be present while its Item is null, so both are checked.
                result = defaultCurrent.Item.ElementCategory;
            }

            result = SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName(result);

            // The element's category wins only in update mode, and only when the default
            // configuration's category is non-empty. An empty default category keeps the converted
            // default even when an element configuration exists.
            if (defaultCurrent != null && defaultCurrent.Item != null && defaultCurrent.Item.ElementCategory != ""  && _isUpdate)
            {
                if (externalConfigFromElement != null)
                {
                    result = SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName(externalConfigFromElement.ElementCategory);
                }
            }

            return result;
        }
    }
}

/*
 * Backs the tag settings page with a list of category and tag-template pairs filled from a Revit
 * document. The document constructor builds two pairs, each loaded with the tag-able categories
 * and the document's tag templates. The parameterless constructor leaves the list empty.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class TagSettingsVM : SettingsVMBase
    {
        /// <summary>
        /// Starts empty, so a VM created without a document exposes an empty list rather than null.
        /// </summary>
        private List<TagSettingsPair> _tagCategoryItems = new List<TagSettingsPair>();

        public TagSettingsVM()
        {
        }

        public TagSettingsVM(Document doc)
        {
            InitTagCategoryItems(doc);
        }

        public List<TagSettingsPair> TagCategoryItems
        {
            get
            {
                return _tagCategoryItems;
            }
            set
            {
                _tagCategoryItems = value;
            }
        }

        /// <summary>
        /// Each pair gets its lists from separate calls, so the document is queried four times.
        /// </summary>
        private void InitTagCategoryItems(Document doc)
        {
            TagCategoryItems = new List<TagSettingsPair>();
            TagSettingsPair tagSettingsPair1 = new TagSettingsPair();
            TagSettingsPair tagSettingsPair2 = new TagSettingsPair();
            tagSettingsPair1.Cat = new CategoryConfigItem();
            tagSettingsPair1.Cat.SetAllTemplates(GetAllTagtemplatesInDocument(doc), doc);
            tagSettingsPair1.ConfigItem = new TagTemplateConfigItem();
            tagSettingsPair1.ConfigItem.SetAllTemplates(TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc),
                doc);
            tagSettingsPair2.Cat = new CategoryConfigItem();
            tagSettingsPair2.Cat.SetAllTemplates(GetAllTagtemplatesInDocument(doc), doc);
            tagSettingsPair2.ConfigItem = new TagTemplateConfigItem();
            tagSettingsPair2.ConfigItem.SetAllTemplates(TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc),
                doc);
            TagCategoryItems.Add(tagSettingsPair1);
            TagCategoryItems.Add(tagSettingsPair2);
        }
        /// <summary>
        /// Returns category choices, not templates: a None entry with an invalid id and a localized
        /// caption, then the rebar, fabric area and structural framing categories, all sorted by
        /// name.
        /// </summary>
        public static List<ElementIdAndName> GetAllTagtemplatesInDocument(Document doc)
        {

            List<BuiltInCategory> _allowTagCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Rebar,
            BuiltInCategory.OST_FabricAreas,
            BuiltInCategory.OST_StructuralFraming

        };

            List<ElementIdAndName> tagTemplates = new List<ElementIdAndName>();
            // A failure returns whatever was added so far, unsorted but never null.
            try
            {
                tagTemplates.Add(
                    new ElementIdAndName(ElementId.InvalidElementId, Localization.GetString("globalListItemNone", "-- None --")));

                foreach (BuiltInCategory t in _allowTagCategories)
                {
                    // Each id is built from the built-in category value itself, and the caption is
                    // the category name read from the document.
                    tagTemplates.Add(new ElementIdAndName(new ElementId(t),
                        doc.Settings.Categories[t].Name));
                }
                // Sorting by name puts the None entry wherever its caption sorts, not necessarily
                // first.
                tagTemplates = tagTemplates.OrderBy(x => x.Name).ToList();
            }
            catch
            {
            }
            return tagTemplates;
        }
    }


    /// <summary>
    /// Holds one category configuration together with one tag template configuration; both stay
    /// null until assigned.
    /// </summary>
    public class TagSettingsPair
    {
        private CategoryConfigItem _cat;
        private TagTemplateConfigItem _configItem;

        public CategoryConfigItem Cat
        {
            get
            {
                return _cat;
            }
            set
            {
                _cat = value;
            }
        }

        public TagTemplateConfigItem ConfigItem
        {
            get
            {
                return _configItem;
            }
            set
            {
                _configItem = value;
            }
        }
    }
}

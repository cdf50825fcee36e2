/*
 * Converts between a join configuration view model (CustomJoinVm with ItemInJoinVm items) and a
 * connection whose items pair each join item with a SerializedTypeByDepth type. Both
 * ConvertToWithTypes conversions copy the name, GUID, a new Identity and optionally the link flag.
 * If any source item lacks a type and a lookup connection is given, every target item is set from
 * the lookup: rotated items take its first typed rotated item's type, the others its first typed
 * non-rotated one, each falling back to the other or to an empty type. The third overload also
 * builds a ComboBoxRevitVM per item. ConvertToTypeConfiguration goes back to a view model after
 * refreshing each item's type against the static document.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using System.Linq;
using ComboBoxRevitVM = ZenveFen.CommonControls.UI.ItemsSelection.ComboBoxRevitVM;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class CustomConnectionToConnectionWithTypesConverter
    {
        /// <summary>
        /// Always builds a fresh target; with no lookup, items missing a type keep an empty
        /// placeholder.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomJoinVm from, CustomConnectionBaseBase lookupTypesFrom = null)
        {
            var to = new CustomConnectionBaseBase();
            return ConvertToWithTypes(from, to, lookupTypesFrom);
        }

        /// <summary>
        /// If from or to is null, nothing is copied and to is returned as given. The join items in
        /// the result are the same ItemInJoinVm instances as in from, so the fill below also writes
        /// types into the source view model.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomJoinVm from, CustomConnectionBaseBase to, CustomConnectionBaseBase lookupTypesFrom)
        {
            if (from != null && to != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;
                // Copied through the constructor so the two objects do not share one Identity
                // instance.
                to.Identity = new CustomJoinTypeIdentity(from.Identity);
                if (lookupTypesFrom != null)
                {
                    // Without a lookup the flag keeps whatever value the target already has.
                    to.LinkWithConfiguration = lookupTypesFrom.LinkWithConfiguration;
                }

                var items = new ObservableCollectionEx<CustomJoinItemWithType>();
                bool hasMissingTypes = false;
                foreach (ItemInJoinVm item in from.Items)
                {
                    if (item.TypeDefinition != null)
                    {
                        items.Add(new CustomJoinItemWithType() { JoinItemDefinition = item, TypeDefinition = item.TypeDefinition });
                    }
                    else
                    {
                        // An empty type stands in so every item has a non-null TypeDefinition, and
                        // the fill below is triggered.
                        items.Add(new CustomJoinItemWithType() { JoinItemDefinition = item, TypeDefinition = new SerializedTypeByDepth() });
                        hasMissingTypes = true;
                    }
                }

                // Nothing is overwritten when every item already has a type; the non-short-circuit
                // & evaluates both sides but gives the same result as &&.
                if (lookupTypesFrom != null & hasMissingTypes)
                {
                    //But I need to take that from the one deserialized and if missing to take the one from the default
                    SerializedTypeByDepth tempTypeDefinition =
                        lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == false && x.TypeDefinition !=null)
                            .Select(x => x.TypeDefinition).FirstOrDefault();
                    SerializedTypeByDepth tempTypeDefinition90 =
                        lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == true && x.TypeDefinition != null)
                            .Select(x => x.TypeDefinition).FirstOrDefault();

                    if (tempTypeDefinition90 == null)
                    {
                        if (tempTypeDefinition != null)
                        {
                            tempTypeDefinition90 = new SerializedTypeByDepth( tempTypeDefinition);
                        }
                        else
                        {
                            tempTypeDefinition90 = new SerializedTypeByDepth();
                        }
                    }
                    if (tempTypeDefinition == null)
                    {
                        tempTypeDefinition = new SerializedTypeByDepth(tempTypeDefinition90);
                    }

                    // This loop overwrites all items, including those that came with their own
                    // type, so one missing type resets the whole connection to the lookup's two
                    // defaults.
                    foreach (CustomJoinItemWithType item in items)
                    {
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            // Each item gets its own copy, so editing one item's type does not
                            // change the others. The copy is stored both on the pair and on the
                            // join item itself.
                            item.TypeDefinition = new SerializedTypeByDepth(tempTypeDefinition90);
                            item.JoinItemDefinition.TypeDefinition =
                                new SerializedTypeByDepth(tempTypeDefinition90);
                        }
                        else
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(tempTypeDefinition);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(tempTypeDefinition);
                        }
                    }
                }

                // Assigned only at the end, so when lookupTypesFrom is the same object as to, the
                // queries above still read its old items.
                to.Items = items;
            }

            return to;
        }

        /// <summary>
        /// Always returns a new connection, which stays empty apart from defaults if from is null.
        /// A source item's type is read from its JoinItemDefinition, not from the pair. When from
        /// is not null, customConnectionBase and its ComboBoxRevitVMDataContext are dereferenced
        /// and must be set.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomConnectionBaseBase from, CustomConnectionBaseBase lookupTypesFrom, CustomConnectionBase customConnectionBase)
        {
            CustomConnectionBaseBase to = new CustomConnectionBaseBase();
            if (from != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;

                if (lookupTypesFrom != null)
                {
                    to.LinkWithConfiguration = lookupTypesFrom.LinkWithConfiguration;
                }
                to.Items = new ObservableCollectionEx<CustomJoinItemWithType>();

                to.Identity = new CustomJoinTypeIdentity(from.Identity);
                bool hasMissingTypes = false;
                foreach (CustomJoinItemWithType item in from.Items)
                {
                    if (item.JoinItemDefinition.TypeDefinition != null)
                    {
                        to.Items.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = item.JoinItemDefinition, TypeDefinition = item.JoinItemDefinition.TypeDefinition
                        });
                    }
                    else
                    {
                        // An item without a type is copied whole through the pair's copy
                        // constructor, and its type is then filled from the lookup.
                        to.Items.Add(new CustomJoinItemWithType(item));
                        hasMissingTypes = true;
                    }
                }

                if (lookupTypesFrom != null & hasMissingTypes)
                {
                    //I need to check this from lookupTypesFrom and not from the new one because i copy it there.
                    SerializedTypeByDepth tempTypeDefinition =
                        lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == false && x.TypeDefinition != null)
                            .Select(x => x.TypeDefinition).FirstOrDefault();
                    SerializedTypeByDepth tempTypeDefinition90 =
                        lookupTypesFrom.Items.Where(x => x.JoinItemDefinition.Rotate90 == true && x.TypeDefinition != null)
                            .Select(x => x.TypeDefinition).FirstOrDefault();

                    //But I need to take that from the one deserialized and if missing to take the one from the default
                    if (tempTypeDefinition90 == null)
                    {
                        if (tempTypeDefinition != null)
                        {
                            tempTypeDefinition90 = new SerializedTypeByDepth(tempTypeDefinition);
                        }
                        else
                        {
                            tempTypeDefinition90 = new SerializedTypeByDepth();
                            // When the lookup has no typed item at all, the rotated default takes
                            // the first combo box entry that has a TypeUID. The non-rotated
                            // default then copies it.
                            ZenveFen.CommonControls.UI.ItemsSelection.ComboBoxRevitItemModel t =
                                customConnectionBase.ComboBoxRevitVMDataContext.Items.FirstOrDefault(x => x.TypeUID != null);
                            if (t != null) tempTypeDefinition90.TypeUID = t.TypeUID;
                        }
                    }

                    if (tempTypeDefinition == null)
                    {
                        tempTypeDefinition = new SerializedTypeByDepth(tempTypeDefinition90);
                    }

                    foreach (CustomJoinItemWithType item in to.Items)
                    {
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(tempTypeDefinition90);
                            item.JoinItemDefinition.TypeDefinition =
                                new SerializedTypeByDepth(tempTypeDefinition90);
                        }
                        else
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(tempTypeDefinition);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(tempTypeDefinition);
                        }
                    }
                }

                // This runs whether or not a fill happened. Each item gets its own combo box view
                // model over the shared item list, preselected by its type's TypeUID.
                foreach (CustomJoinItemWithType item in to.Items)
                {
                    item.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(customConnectionBase.ComboBoxRevitVMDataContext.Items,
                        item.TypeDefinition.TypeUID);
                }
            }

            return to;
        }

        /// <summary>
        /// Returns an empty view model with only defaults when from is null.
        /// </summary>
        public static CustomJoinVm ConvertToTypeConfiguration(CustomConnectionBaseBase from)
        {
            var to = new CustomJoinVm();

            if (from != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;

                to.Items = new ObservableCollectionEx<ItemInJoinVm>();
                foreach (CustomJoinItemWithType item in from.Items)
                {
                    //The type needs to be updated, because it is serialized and only the TypeUID remains
                    item.TypeDefinition.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic, false);
                    item.JoinItemDefinition.TypeDefinition = item.TypeDefinition;
                    // The resulting view model holds the same join item instances as the source
                    // connection, not copies.
                    to.Items.Add(item.JoinItemDefinition);
                }

                to.Identity = new CustomJoinTypeIdentity(from.Identity);
            }

            return to;
        }
    }
}

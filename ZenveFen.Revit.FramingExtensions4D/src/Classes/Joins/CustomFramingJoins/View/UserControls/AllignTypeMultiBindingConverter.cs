/*
 * Filters the alignment choices a combo box offers for one join item, and corrects that item's
 * current alignment when it is no longer allowed. Convert finds the item's index in its
 * connection's item list and asks CanHaveNone, CanHaveAttachToPrevious and CanHaveAttachToNext
 * what that place permits. It then strips the disallowed enum members with RemoveValues and may
 * rewrite both the item's AllignType and the ComboBox selection. ProvideValue returns the instance
 * itself, and ConvertBack throws, so the binding only works one way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class AllignTypeMultiBindingConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Binding order: values[0] is the full array of enum members, values[1] the item
                // being edited, values[2] its connection, and values[4] the ComboBox that shows
                // the choice.
                MultilangEnumerationExtension.EnumerationMember[] allAllignTypes = values[0] as MultilangEnumerationExtension.EnumerationMember[];
                // Works on a new list so the array passed in keeps every member.
                List<MultilangEnumerationExtension.EnumerationMember> temp = allAllignTypes.ToList();
                CustomConnectionBaseBase customConnectionBase = values[2] as CustomConnectionBaseBase;
                CustomJoinItemWithType itemWithType = values[1] as CustomJoinItemWithType;
                int indexOfCurrentItem = -1;
                // If the item is not found in Items, the index stays -1 and the whole copied list
                // is returned unfiltered.
                for (int i = 0; i < customConnectionBase.Items.Count; i++)
                {
                    if (customConnectionBase.Items[i] == itemWithType)
                    {
                        indexOfCurrentItem = i;
                        break;
                    }
                }

                if (indexOfCurrentItem != -1)
                {
                    List<JoinItemAllignType> removeValues = new List<JoinItemAllignType>();
                    bool canHaveNone = CanHaveNone(customConnectionBase.Items, indexOfCurrentItem);
                    bool canHaveAttachToPrevious = CanHaveAttachToPrevious(customConnectionBase.Items, indexOfCurrentItem);
                    bool canHaveAttachToNext = CanHaveAttachToNext(customConnectionBase.Items, indexOfCurrentItem);
                    // The two core-side join options are kept only when the connection is an L
                    // join or a free L join.
                    bool isCoreType = WallJoinTypeUtils.IsFreeLJoin(customConnectionBase.Identity.ConnectionType) || WallJoinTypeUtils.IsLJoin(customConnectionBase.Identity.ConnectionType);

                    if (!canHaveAttachToNext)
                    {
                        removeValues.Add(JoinItemAllignType.AttachToNext);
                    }

                    if (!canHaveAttachToPrevious)
                    {
                        removeValues.Add(JoinItemAllignType.AttachToPrevious);
                        // JoinWithPrevious also needs an earlier item to join with, so it is
                        // removed together with AttachToPrevious.
                        removeValues.Add(JoinItemAllignType.JoinWithPrevious);
                    }

                    if (!CanHaveNone(customConnectionBase.Items, indexOfCurrentItem))
                    {
                        removeValues.Add(JoinItemAllignType.None);
                    }

                    if (!isCoreType)
                    {
                        removeValues.Add(JoinItemAllignType.JoinCoreInside);
                        removeValues.Add(JoinItemAllignType.JoinWithCoreOutside);
                    }

                    RemoveValues(temp, removeValues);
                    ComboBox comboBox = (ComboBox)values[4];
                    // The next three blocks repair a stored alignment that is now disallowed,
                    // setting both the item's definition and the ComboBox selection to the first
                    // allowed fallback. For example, None becomes AttachToPrevious if that is
                    // allowed, otherwise AttachToNext. If no fallback is allowed, the value is
                    // left unchanged.
                    if (!canHaveNone)
                    {
                        if (itemWithType.JoinItemDefinition.AllignType == JoinItemAllignType.None)
                        {
                            if (canHaveAttachToPrevious)
                            {
                                itemWithType.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToPrevious;
                                comboBox.SelectedValue = JoinItemAllignType.AttachToPrevious;
                            }
                            else if(canHaveAttachToNext)
                            {
                                itemWithType.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;
                                comboBox.SelectedValue = JoinItemAllignType.AttachToNext;
                            }
                        }
                    }

                    if (!canHaveAttachToNext)
                    {
                        if (itemWithType.JoinItemDefinition.AllignType == JoinItemAllignType.AttachToNext)
                        {
                            if (canHaveNone)
                            {
                                itemWithType.JoinItemDefinition.AllignType = JoinItemAllignType.None;
                                comboBox.SelectedValue = JoinItemAllignType.None;
                            }
                            else if (canHaveAttachToPrevious)
                            {
                                itemWithType.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToPrevious;
                                comboBox.SelectedValue = JoinItemAllignType.AttachToPrevious;
                            }
                        }
                    }

                    if (!canHaveAttachToPrevious)
                    {
                        if (itemWithType.JoinItemDefinition.AllignType == JoinItemAllignType.JoinWithPrevious || itemWithType.JoinItemDefinition.AllignType == JoinItemAllignType.AttachToPrevious)
                        {
                            if (canHaveNone)
                            {
                                itemWithType.JoinItemDefinition.AllignType = JoinItemAllignType.None;
                                comboBox.SelectedValue = JoinItemAllignType.None;
                            }
                            else if (canHaveAttachToNext)
                            {
                                itemWithType.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;
                                comboBox.SelectedValue = JoinItemAllignType.AttachToNext;
                            }
                        }
                    }
                }
                return temp.ToArray();
            }
            catch
            {

            }
            // If any step throws, for example because a values entry has the wrong type, the
            // original unfiltered members are returned.
            return values[0];
        }

        /// <summary>
        /// The first item can never attach to a previous one. An item at
        /// ConnectedLayerOppositeSideCenter always may, and any other item only if some earlier
        /// item shares its Position. Example: positions [A, B, A] give false for index 1 and true
        /// for index 2.
        /// </summary>
        public static bool CanHaveAttachToPrevious(ObservableCollectionEx<CustomJoinItemWithType> joinDefinitionItems, int currentIndex)
        {
            if (currentIndex == 0)
            {
                return false;
            }

            if (joinDefinitionItems[currentIndex].JoinItemDefinition.Position == JoinItemPossition.ConnectedLayerOppositeSideCenter)
            {
                return true;
            }

            for (int i = currentIndex - 1; i >= 0; i--)
            {
                if (joinDefinitionItems[i].JoinItemDefinition.Position == joinDefinitionItems[currentIndex].JoinItemDefinition.Position)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The last item can never attach to a next one. If the next item is at
        /// ConnectedLayerOppositeSideCenter, this item may attach only when that next item is
        /// itself AttachToNext and can do so, which is checked recursively down the list. A next
        /// item set to AttachToPrevious or JoinWithPrevious forbids it. A next item at any other
        /// position allows it.
        /// </summary>
        public static bool CanHaveAttachToNext(ObservableCollectionEx<CustomJoinItemWithType> joinDefinitionItems, int currentIndex)
        {
            if (currentIndex == joinDefinitionItems.Count - 1)
            {
                return false;
            }

            if (joinDefinitionItems[currentIndex + 1].JoinItemDefinition.Position == JoinItemPossition.ConnectedLayerOppositeSideCenter && joinDefinitionItems[currentIndex + 1].JoinItemDefinition.Position == JoinItemPossition.ConnectedLayerOppositeSideCenter)
            {
                bool cannot = (joinDefinitionItems[currentIndex + 1].JoinItemDefinition.AllignType == JoinItemAllignType.AttachToPrevious || joinDefinitionItems[currentIndex + 1].JoinItemDefinition.AllignType == JoinItemAllignType.JoinWithPrevious);
                if (cannot)
                {
                    return false;
                }
                else
                {
                    return ((joinDefinitionItems[currentIndex + 1].JoinItemDefinition.AllignType == JoinItemAllignType.AttachToNext) && CanHaveAttachToNext(joinDefinitionItems, currentIndex + 1));
                }
            }

            return true;
        }

        /// <summary>
        /// None is forbidden only for a non-first item at ConnectedLayerOppositeSideCenter.
        /// </summary>
        public static bool CanHaveNone(ObservableCollectionEx<CustomJoinItemWithType> joinDefinitionItems, int currentIndex)
        {
            if (currentIndex == 0 || joinDefinitionItems[currentIndex].JoinItemDefinition.Position != JoinItemPossition.ConnectedLayerOppositeSideCenter)
            {
                return true;
            }

            return false;
        }

        private static void RemoveValues(List<MultilangEnumerationExtension.EnumerationMember>
            allAllignTypes, List<JoinItemAllignType> removeItems)
        {
            // Iterates backwards so RemoveAt does not shift entries still to be checked. Members
            // whose Value does not parse as a JoinItemAllignType are always kept.
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out JoinItemAllignType item) && removeItems.Contains(item))
                {
                    allAllignTypes.RemoveAt(i);
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

/*
 * Narrows the item position choices for a custom framing join to those that fit its join type, and
 * renames some of them into ridge, bottom trimmer, stud or nogging terms. Convert takes the member
 * array and the join identity from a multi-binding, copies the array and passes the copy to
 * GetValidXPositionTypes. That method tests the identity's cases in a fixed order and returns at
 * the first match. Renaming writes into the shared EnumerationMember objects, so each member's
 * first seen Description is kept in a weak table and restored at the start of every conversion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Markup;

using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
	public class PositionByJoinTypeBindingConverter : MarkupExtension, IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// values[0] must be the EnumerationMember array and values[1] the
				// CustomJoinTypeIdentity. A wrong type or a null array throws and ends in the
				// catch below.
				CustomJoinTypeIdentity identity = (CustomJoinTypeIdentity)values[1];
				//get all item position types
				MultilangEnumerationExtension.EnumerationMember[] arr = values[0] as MultilangEnumerationExtension.EnumerationMember[];
				// ToList copies the array, so removals leave the bound source untouched. The
				// members themselves are shared, so their first seen Descriptions are restored first.
				RestoreDescriptions(arr);
				List<MultilangEnumerationExtension.EnumerationMember> allPositionTypes = arr.ToList();
				//convert values to only valid allign types by connection type and properties
				return GetValidXPositionTypes(identity, allPositionTypes).ToArray();
			}
			catch
			{

			}
			// Reached only after an exception, so the choices are then shown unfiltered.
			return values[0];
		}

		/// <summary>
		/// Return valid x position values according to wall connection type and values
		/// </summary>
		/// <param name="identity"></param>
		/// <param name="allPositionTypes"></param>
		/// <returns></returns>
		public static List<MultilangEnumerationExtension.EnumerationMember> GetValidXPositionTypes(CustomJoinTypeIdentity identity, List<MultilangEnumerationExtension.EnumerationMember> allPositionTypes)
		{
			// The checks run in this order and the first match returns: only-standard, then
			// ridge-like, then stud or nogging, then join-type filtering. A later case never sees
			// a join that an earlier one caught.
			FramingJoins.JoinTypes.WallJoinType joinType = identity.ConnectionType;
			// only standard Value is allowed
			if (identity.IsOnlyStandardPositionValid())
			{
				//show only applied allignment
				return Converters.CustomJoinAvailableItemPositions.GetValid(allPositionTypes, identity);
			}

			//ridge
			if (identity.IsRidgeLikeWithTwoPredefinedPositions())
			{
				//delete only all custom values
				RemoveValues(allPositionTypes, new List<JoinItemPossition>()
				{
					JoinItemPossition.Standart,
					JoinItemPossition.Center,
					JoinItemPossition.CenterSide1,
					JoinItemPossition.CenterSide2,
					JoinItemPossition.ExternalSide2,
					JoinItemPossition.InternalSide2,
					JoinItemPossition.ConnectedLayerOppositeSideCenter
				});

				// All three ridge-like variants share the same removals and differ only in which
				// translation overwrites the remaining descriptions.
				if (identity.IsRidge())
				{
					TranslateToRidgeSpecificTerms(allPositionTypes);
				}
				else if (identity.IsJoinedBottomTrimmerWindowWindow())
				{
					TranslateToJoinedOpeningBottomTrimmerWindowWindowSpecificTerms(allPositionTypes);
				}
				else
				{
					TranslateToJoinedOpeningBottomTrimmerSpecificTerms(allPositionTypes);
				}

				return allPositionTypes;
			}

			//Stud or Nogging
			if (identity.DrawLikeStud() || identity.IsNogging())
			{
				//delete custom values
				RemoveValues(allPositionTypes, new List<JoinItemPossition>()
				{
					JoinItemPossition.CenterSide1,
					JoinItemPossition.CenterSide2,
					JoinItemPossition.InternalSide1,
					JoinItemPossition.InternalSide2,
					JoinItemPossition.ConnectedLayerOppositeSideCenter
				});

				//change names to stud specific terms
				TranslateToStudSpecificTerms(allPositionTypes);

				// Stud terms are applied first. A nogging that is not drawn like a stud then has
				// those descriptions overwritten again with nogging terms.
				if (identity.IsNogging() && !identity.DrawLikeStud())
                {
					TranslateToNoggingSpecificTerms(allPositionTypes);
				}

				return allPositionTypes;
			}

			// All other values based on connection types
			if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsFJoin(joinType))
			{
				// For example, an F join keeps Standart and InternalSide1 but loses every centre
				// and external entry.
				List<JoinItemPossition> removeItems = new List<JoinItemPossition>()
				{
					JoinItemPossition.Center,
					JoinItemPossition.CenterSide1,
					JoinItemPossition.CenterSide2,
					JoinItemPossition.ExternalSide1,
					JoinItemPossition.ExternalSide2,
					JoinItemPossition.InternalSide2,
					JoinItemPossition.ConnectedLayerOppositeSideCenter
				};
				// IsFreeLJoin is only reached inside the F-join branch. For a free L join,
				// ConnectedLayerOppositeSideCenter is taken off the removal list, so that option
				// stays visible.
				if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsFreeLJoin(joinType))
				{
					removeItems.Remove(JoinItemPossition.ConnectedLayerOppositeSideCenter);
				}
				RemoveValues(allPositionTypes, removeItems);
			}
			else if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsLJoin(joinType))
			{
				// An L join loses only ExternalSide1 and ConnectedLayerOppositeSideCenter. A join
				// matching none of the branches gets the list back unchanged.
				List<JoinItemPossition> removeItems = new List<JoinItemPossition>()
				{
					JoinItemPossition.ExternalSide1,
					JoinItemPossition.ConnectedLayerOppositeSideCenter
				};
				RemoveValues(allPositionTypes, removeItems);
			}
			return allPositionTypes;
		}

		/// <summary>
		/// Keyed weakly by member instance, so an entry goes away when its member is collected and
		/// the table never keeps members alive. The stored string is the description as
		/// RestoreDescriptions first saw it.
		/// </summary>
		private static readonly ConditionalWeakTable<MultilangEnumerationExtension.EnumerationMember, string> originalDescriptions = new ConditionalWeakTable<MultilangEnumerationExtension.EnumerationMember, string>();

		private static void RestoreDescriptions(MultilangEnumerationExtension.EnumerationMember[] members)
		{
			foreach (MultilangEnumerationExtension.EnumerationMember member in members)
			{
				string original;
				// The first time a member is seen, its current text is recorded. Later calls undo
				// any translation written by an earlier conversion, so renaming done for one join
				// does not carry over to the next.
				if (originalDescriptions.TryGetValue(member, out original))
					member.Description = original;
				else
					originalDescriptions.Add(member, member.Description);
			}
		}

		private static void RemoveValues(List<MultilangEnumerationExtension.EnumerationMember> allAllignTypes, List<JoinItemPossition> removeItems)
		{
			// The loop walks backwards so RemoveAt does not shift entries not yet visited.
			for (int i = allAllignTypes.Count - 1; i >= 0; i--)
			{
				JoinItemPossition enumValue;
				if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out enumValue)) //this is used to be able to remove item that have common name but different multilanguage name
				{
					if (removeItems.Contains(enumValue))
						allAllignTypes.RemoveAt(i); 
				}
			}
		}

		/// <summary>
		/// The translate helpers only overwrite Description and keep every entry. A member whose
		/// Value does not parse as JoinItemPossition keeps its current description.
		/// </summary>
		private static void TranslateToRidgeSpecificTerms(List<MultilangEnumerationExtension.EnumerationMember> allAllignTypes)
		{
			for (int i = allAllignTypes.Count - 1; i >= 0; i--)
			{
				JoinItemPossition enumValue;
				if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out enumValue))
				{
					allAllignTypes[i].Description = JoinItemPositionUtils.GetRidgeTranslation(enumValue);
				}
			}
		}
		private static void TranslateToJoinedOpeningBottomTrimmerSpecificTerms(List<MultilangEnumerationExtension.EnumerationMember> allAllignTypes)
		{
			for (int i = allAllignTypes.Count - 1; i >= 0; i--)
			{
				JoinItemPossition enumValue;
				if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out enumValue))
				{
					allAllignTypes[i].Description = JoinItemPositionUtils.GetJoinedBottomTrimmerTranslation(enumValue);
				}
			}
		}

		private static void TranslateToJoinedOpeningBottomTrimmerWindowWindowSpecificTerms(List<MultilangEnumerationExtension.EnumerationMember> allAllignTypes)
		{
			for (int i = allAllignTypes.Count - 1; i >= 0; i--)
			{
				JoinItemPossition enumValue;
				if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out enumValue))
				{
					allAllignTypes[i].Description = JoinItemPositionUtils.GetJoinedBottomTrimmerWindowWindowTranslation(enumValue);
				}
			}
		}

		private static void TranslateToStudSpecificTerms(List<MultilangEnumerationExtension.EnumerationMember> allAllignTypes)
		{
			for (int i = allAllignTypes.Count - 1; i >= 0; i--)
			{
				JoinItemPossition enumValue;
				if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out enumValue))
				{
					allAllignTypes[i].Description = JoinItemPositionUtils.GetStudTranslation(enumValue);
				}
			}
		}

		private static void TranslateToNoggingSpecificTerms(List<MultilangEnumerationExtension.EnumerationMember> allAllignTypes)
        {
			for (int i = allAllignTypes.Count - 1; i >= 0; i--)
			{
				JoinItemPossition enumValue;
				if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out enumValue))
				{
					allAllignTypes[i].Description = JoinItemPositionUtils.GetNoggingTranslation(enumValue);
				}
			}
		}

		/// <summary>
		/// Filtering works one way only. Writing the list back from the target throws.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Not implemented");
		}

		/// <summary>
		/// Returning itself lets XAML use the converter as a markup extension without declaring it
		/// as a resource.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}

/*
 * Filters the rotated position choices for a custom framing join. Convert reads the member array,
 * the join identity and an optional third boolean binding value, copies the array and passes it to
 * GetValidRotatedPositionTypes. That method strips entries by their JoinItemRotatedPositionType
 * name. Unlike the plain position converter, it only removes entries and never renames them. On
 * any exception the unfiltered input array is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
	public class RotatedPositionByJoinTypeBindingConverter : MarkupExtension, IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				MultilangEnumerationExtension.EnumerationMember[] arr = values[0] as MultilangEnumerationExtension.EnumerationMember[];
				CustomJoinTypeIdentity identity = (CustomJoinTypeIdentity)values[1];
				// Stays null when there is no third value or it is not a bool. That leaves
				// CenterExternal and CenterInternal in the list.
				bool? rotate90 = null;
				if (values.Length > 2)
                {
					try
					{
						if (values[2] is bool)
                        {
							rotate90 = (bool)values[2];
						}
					}
					catch { }
				}

				//get all item position types
				
				List<MultilangEnumerationExtension.EnumerationMember> allPositionTypes = arr.ToList();
				//convert values to only valid types by join type and properties
				allPositionTypes = GetValidRotatedPositionTypes(identity, allPositionTypes, rotate90);
				return allPositionTypes.ToArray();
			}
			catch
			{

			}
			return values[0];
		}

		/// <summary>
		/// Return valid Rotated-position values according to wall connection type and values
		/// </summary>
		/// <param name="identity"></param>
		/// <param name="allPositionTypes"></param>
		/// <param name="rotate90"></param>
		/// <returns></returns>
		public static List<MultilangEnumerationExtension.EnumerationMember> GetValidRotatedPositionTypes(CustomJoinTypeIdentity identity, List<MultilangEnumerationExtension.EnumerationMember> allPositionTypes, bool? rotate90)
		{
			// toRemove accumulates. When both checks apply, the second RemoveValues call runs with
			// both lists and simply finds the connected-wall entries already gone.
			List<JoinItemRotatedPositionType> toRemove = new List<JoinItemRotatedPositionType>();

			//connected wall check
			if (identity.IsConnectedWallRotatedPositionsHidden())
			{
				toRemove.AddRange(new List<JoinItemRotatedPositionType>() { JoinItemRotatedPositionType.Automatic, JoinItemRotatedPositionType.AutomaticDepthByJoining, JoinItemRotatedPositionType.OppositeSideOfConnectedWall, JoinItemRotatedPositionType.OutsideNearConnectedWall });
				RemoveValues(allPositionTypes, toRemove);
			}

			//rotate 90
			if (rotate90.HasValue && rotate90.Value == false)
			{
				// Only an explicit false removes the centre options; true or null keeps them.
				toRemove.AddRange(new List<JoinItemRotatedPositionType>() { JoinItemRotatedPositionType.CenterExternal, JoinItemRotatedPositionType.CenterInternal });
				RemoveValues(allPositionTypes, toRemove);
			}

			return allPositionTypes;
		}

		private static void RemoveValues(List<MultilangEnumerationExtension.EnumerationMember> allAllignTypes, List<JoinItemRotatedPositionType> removeItems)
		{
			// The backwards loop keeps indices valid across RemoveAt. Matching uses the enum name
			// parsed from Value.ToString().
			for (int i = allAllignTypes.Count - 1; i >= 0; i--)
			{
				JoinItemRotatedPositionType enumValue;
				if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out enumValue)) //this is used to be able to remove item that have common name but different multilanguage name
				{
					if (removeItems.Contains(enumValue))
						allAllignTypes.RemoveAt(i);
				}
			}
		}


		/// <summary>
		/// This is a one-way converter, and writing back throws.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Not implemented");
		}

		/// <summary>
		/// Returning itself allows inline use as a markup extension in XAML.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}

/*
 * Supplies extra parameter values for roof members from the roof's host element. It currently
 * returns the host's Mark value paired with a target parameter named "FM HostMemberSortMark".
 */
using System.Collections.Generic;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues.String;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.Analyzers;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
	public class HipValleyParamsProvider : IValueProvider<RoofAnalyzer, List<ValueAndParamInfo>>
	{
		/// <summary>
		/// Returns a list with at most one entry. It is empty when the analyzer is null, the mark
		/// is blank or any step throws.
		/// </summary>
		public List<ValueAndParamInfo> Provide(RoofAnalyzer roofAnalyzer)
		{
			var addinfoParams = new List<ValueAndParamInfo>();

			try
			{
				if (roofAnalyzer != null)
				{
					var mark = GetRoofMark(roofAnalyzer);
					if (mark != null)
					{
						addinfoParams.Add(mark);
					}
				}
			}
			catch { }

			return addinfoParams;
		}

		/// <summary>
		/// Reads the built-in Mark of the host element through null-conditional access, so a
		/// missing host model or element gives no result instead of an exception. A null or
		/// whitespace mark returns null.
		/// </summary>
		private ValueAndParamInfo GetRoofMark(RoofAnalyzer roofAnalyzer)
		{
			try
			{
				var p = new ParamInfo
				{
					ParameterProvider =
						new StringByParamValueProvider(
							new ParameterByParameterNameProviderAndSharedOrNot("FM HostMemberSortMark", true))
				};


				var s = ParameterUtils.GetParameterValueString(roofAnalyzer?.HostModel?.HostElement,
					BuiltInParameter.ALL_MODEL_MARK);
				if (!string.IsNullOrWhiteSpace(s))
				{
					return new ValueAndParamInfo()
					{
						P = p
						,
						Value = s
					};
				}

			}
			catch
			{
			}

			return null;
		}
	}
}

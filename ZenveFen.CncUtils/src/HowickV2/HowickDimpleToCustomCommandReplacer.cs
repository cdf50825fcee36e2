/*
 * Replaces dimple commands in a CNC element's command list with the text of the element's own "CNC
 * Command" parameter, keeping each command's distance. The dimple code is fixed at construction,
 * and Replace rewrites the list in place.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncUtils.OrcaCnc.Model;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.UnitUtilities;
using System;
using ZenveFen.CncUtils.ScottsdaleCnc.Model;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.CncUtils.Shared;

namespace ZenveFen.CncUtils.HowickV2
{
	public class HowickDimpleToCustomCommandReplacer
	{
		private readonly string _dimpleCode;

		public HowickDimpleToCustomCommandReplacer(string dimpleCode)
		{
			_dimpleCode = dimpleCode;
		}
		public void Replace(CNCElement cncElement)
		{
			if (IsElementValidToReplaceDimpleCommands(cncElement))
			{
				Replace(cncElement, _dimpleCode);
			}
		}

		/// <summary>
		/// Any exception, such as the element not being a FamilyInstanceCurve, is swallowed;
		/// entries already rewritten stay rewritten.
		/// </summary>
		private void Replace(CNCElement cncElement, string dimpleCode)
		{
			try
			{
				var cmd = ((FamilyInstanceCurve)cncElement).InstanceElement.GetParameterValueString("CNC Command");
				// An empty or whitespace parameter leaves the list untouched; otherwise, with
				// dimple code D, (120, D) becomes (120, cmd) and entries with other codes are
				// kept.
				if (!string.IsNullOrWhiteSpace(cmd))
				{
					for (var index = 0; index < cncElement.RawCommandsAndDistances.Count; index++)
					{
						if (cncElement.RawCommandsAndDistances[index].Item2 == dimpleCode)
						{
							// Tuples are immutable, so a new tuple holding the original distance
							// replaces the old one.
							cncElement.RawCommandsAndDistances[index] = new Tuple<double, string> (cncElement.RawCommandsAndDistances[index].Item1, cmd);
						}
					}
				}
			}
			catch
			{

			}
		}

		private bool IsElementValidToReplaceDimpleCommands(CNCElement cncElement)
		{
			return true;
		}
	}
}

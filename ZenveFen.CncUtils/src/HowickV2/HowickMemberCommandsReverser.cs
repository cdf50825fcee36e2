/*
 * Mirrors a member's commands end to end: the order is reversed and each distance d becomes length
 * minus d, e.g. length 3000 with commands at 50 and 400 gives 2600 then 2950. A null member or
 * list yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncUtils.OrcaCnc.Model;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;

namespace ZenveFen.CncUtils.HowickV2
{
	public class HowickMemberCommandsReverser
	{
		public List<Tuple<double, string>> Reverse(CNCElement member)
		{
			var result = new List<Tuple<double, string>> ();
			if (member?.RawCommandsAndDistances != null)
			{
				var memberLength = member.memberLenght;
				var listInReverrseOrder = member.RawCommandsAndDistances.ToList();
				listInReverrseOrder.Reverse();

				foreach (var cmd in listInReverrseOrder)
				{
					result.Add(new Tuple<double, string> (memberLength - cmd.Item1, cmd.Item2));
				}
			}

			return result;
		}
	}
}

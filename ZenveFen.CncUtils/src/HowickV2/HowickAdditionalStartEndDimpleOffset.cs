using System;
using ZenveFen.ElementExtentions.StorageClasses.CNC;

namespace ZenveFen.CncUtils.HowickV2
{
	/// <summary>
	/// Keeps the dimples at the member's start and end on the member: a dimple (found by the dimple
	/// code) that lies before the start or past the end is moved back to that end.
	/// </summary>
	public class HowickAdditionalStartEndDimpleOffset
	{
		private readonly string _dimpleCode;

		public HowickAdditionalStartEndDimpleOffset(string dimpleCode)
		{
			_dimpleCode = dimpleCode;
		}

		public void Offset(CNCElement cncElement)
		{
			if (cncElement?.RawCommandsAndDistances == null || _dimpleCode == null)
			{
				return;
			}
			var length = cncElement.memberLenght;
			for (var index = 0; index < cncElement.RawCommandsAndDistances.Count; index++)
			{
				var cmd = cncElement.RawCommandsAndDistances[index];
				if (cmd.Item2 == _dimpleCode && (cmd.Item1 < 0 || cmd.Item1 > length))
				{
					cncElement.RawCommandsAndDistances[index] = new Tuple<double, string>(Math.Min(Math.Max(cmd.Item1, 0), length), cmd.Item2);
				}
			}
		}
	}
}

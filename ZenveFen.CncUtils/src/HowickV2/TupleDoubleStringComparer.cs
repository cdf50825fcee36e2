using System;
using System.Collections.Generic;
using ZenveFen.Utilities;

namespace ZenveFen.CncUtils.HowickV2
{
	/// <summary>
	/// Treats two command and distance pairs as the same when the commands match and the distances
	/// are equal within the tolerance, so that a command found twice at one place is written once.
	/// </summary>
	public class TupleDoubleStringComparer : IEqualityComparer<Tuple<double, string>>
	{
		public bool Equals(Tuple<double, string> x, Tuple<double, string> y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			return x.Item2 == y.Item2 && x.Item1.IsDoublesEqual(y.Item1);
		}

		/// <summary>
		/// Distances within the tolerance must meet, so only the command takes part in the hash.
		/// </summary>
		public int GetHashCode(Tuple<double, string> obj)
		{
			return obj?.Item2?.GetHashCode() ?? 0;
		}
	}
}

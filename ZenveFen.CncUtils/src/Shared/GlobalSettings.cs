namespace ZenveFen.CncUtils.Shared
{
	/// <summary>
	/// The names of the member parameters that the exporters read.
	/// </summary>
	public static class GlobalSettings
	{
		/// <summary>The angle of the cut at the member's start.</summary>
		public static string CUT_ANGLE_START = "Cut Angle_ST";

		/// <summary>The angle of the cut at the member's end.</summary>
		public static string CUT_ANGLE_END = "Cut Angle_ET";
	}
}

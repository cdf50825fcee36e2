/*
 * Maps item kinds to display captions, with fixed English text for three kinds.
 */
namespace ZenveFen.WorkshopDrawings.Features.TextNoteFormula
{
	public static class DimensionMarkMajorItemTypeUtils
	{
		public static string GetCaption(this DimensionMarkMajorItemType enu)
		{
			switch (enu)
			{
				case DimensionMarkMajorItemType.Quantity:
					return "Quantity";
				case DimensionMarkMajorItemType.DimensionName:
					return "Text Note";
				case DimensionMarkMajorItemType.DimensionComment:
					return "Text Note Parameter";
				default:
					// Any other value, including an undefined number, falls back to ToString.
					return enu.ToString();
			}
		}
	}
}

/*
 * Extends the base note settings with the chosen text note type.
 */
using ZenveFen.Common.Model;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.WorkshopDrawings.TextNote
{
	public class TextNoteGeneralSettings : TextNoteGeneralSettingsBase
	{
		public DisplayModel TextNoteType { get; set; } = new DisplayModel();
	}
}

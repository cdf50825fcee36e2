/*
 * Pairs a parameter choice, empty by default, with free text.
 */
using ZenveFen.Common.Model;

namespace ZenveFen.WorkshopDrawings.TextNote
{
	public class TextNoteText
	{
		public DisplayModel Parameter { get; set; } = new DisplayModel();

		public string Text { get; set; }
	}
}

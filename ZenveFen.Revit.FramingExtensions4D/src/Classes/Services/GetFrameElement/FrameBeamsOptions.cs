using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    /// <summary>
    /// Global settinsg for fetching beams from frame. Use with service FrameService
    /// </summary>
    public class FrameBeamsOptions
	{

		/// <summary>
		/// Style additional studs get as StudBeam
		/// </summary>
		public bool GetAdditionalStudsAsStuds = false;

		/// <summary>
		/// Get additional supports at app stud joins in vertical frame split lines
		/// </summary>
		public bool GetVerticalAdditionalSupportStudsAsAdditionalStuds = true;

		/// <summary>
		/// Style copied frame studs get as StudBeam
		/// </summary>
		public bool GetCopiedFrameStudsAsStuds = false;

		/// <summary>
		/// Vertical blocks are returned as additional studs unless this flag is cleared.
		/// </summary>
		public bool GetVerticalBlocksAsAdditionalStuds = true;

		/// <summary>
		/// Создает менеджер с настройками по умолчанию
		/// </summary>
		public static FrameBeamsOptions GetDefaultOptions()
		{
			// Defaults come from the field initialisers, so a new object is returned each time and
			// callers may change it freely.
			return new FrameBeamsOptions();
		}

		/// <summary>
		/// Default options, except that additional and copied frame studs are returned as studs.
		/// </summary>
		public static FrameBeamsOptions GetAdditionalDetailsStudOptions()
		{
			FrameBeamsOptions newManager = GetDefaultOptions();
			newManager.GetAdditionalStudsAsStuds = true;
			newManager.GetCopiedFrameStudsAsStuds = true;
			return newManager;
		}

        /// <summary>
        /// Default options without the additional support studs at vertical split lines.
        /// </summary>
        public static FrameBeamsOptions GetVerticalStudsSplitLinesOptions()
        {
            FrameBeamsOptions newManager = GetDefaultOptions();
            newManager.GetVerticalAdditionalSupportStudsAsAdditionalStuds = false;
            return newManager;
        }

        /// <summary>
        /// Default options without vertical blocks counted as additional studs.
        /// </summary>
        public static FrameBeamsOptions GetLimitingFrameBoxesOptions()
        {
            FrameBeamsOptions newManager = GetDefaultOptions();
            newManager.GetVerticalBlocksAsAdditionalStuds = false;
            return newManager;
        }
    }


   
}

/*
 * Copies a default opening configuration onto one framing opening: the whole configuration is
 * cloned into the opening's settings, and then the header, top support header, sill, trimmer and
 * cripple parts each get their own values. ClearOpeningElementsExceptCripples first resets the
 * header and sill types on the opening's current settings, then runs the same ApplyDefault path
 * with those settings as the source. Every exception inside both methods is swallowed, so a
 * failing step leaves the steps after it unapplied, with no error reported.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Common;
using ZenveFen.ElementExtentions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening {
	/// <summary>
	/// Applies the all of possible opening frame options
	/// </summary>
	public class FrameOpeningSettingsApplier {
		public FrameOpeningSettingsApplier() {
		}
		/// <summary>
		/// Assigns the given default frame opening settings to the current passed opening frame settings
		/// </summary>
		/// <param name="fOpening"></param>
		/// <param name="defaultConfig"></param>
		/// <param name="doc"></param>
		/// <param name="frame">Optional, but requierd for custom joins</param>
		public static void ApplyDefault(FrameOpening fOpening, DefaultOpeningFrameInfoBase defaultConfig, Autodesk.Revit.DB.Document doc, TotalFrame frame) {
			try {
				// The XML clone gives the opening its own copy of the settings, so later edits do
				// not reach the shared default object; the lines after it read from defaultConfig,
				// not from the clone.
				fOpening.OpeningSettings = ObjectCopier.CloneXML(defaultConfig);
				//INPUT EXTENDED
				fOpening.OpeningInfo.OffsetInfo = defaultConfig.OffsetInfo;
				fOpening.OpeningHeader.HeaderType = defaultConfig.HeaderType;
				fOpening.OpeningHeader.IsSkylightLike = defaultConfig.HeaderIsSkylightLike;
				fOpening.OpeningHeader.RotateBySlope = defaultConfig.HeaderRotateBySlope;
				fOpening.TopSupportHeader.HeaderType = defaultConfig.TopSupportHeaderType;
				fOpening.OpeningSill.SillType = defaultConfig.SillType;
				fOpening.OpeningSill.IsSkylightLike = defaultConfig.SillIsSkylightLike;
				fOpening.OpeningSill.RotateBySlope = defaultConfig.SillRotateBySlope;
				// The frame is passed through to the trimmer update; per the parameter note above,
				// custom joins need it.
				TrimmerVM.UpdateTrimmerManager(fOpening.TrimmerStudsManager, defaultConfig.CustomTrimmerType, doc, frame);
				// The null-conditional calls skip an opening that has no cripple manager instead
				// of throwing and ending the method early.
				fOpening.BottomCrippleStudsManager?.ApplySettings(defaultConfig.BottomCrippleBlock.Settings);
				fOpening.TopCrippleStudsManager?.ApplySettings(defaultConfig.TopCrippleBlock.Settings);
			}
			catch {

			}
		}
		//1.6
		//1.6.4.5
		public static void ApplyDefaultToTopCrippleManager(CrippleStudManager topCrippleStudsManager, JoinedCrippleSettings crippleSettings) {
			// No null check here: a null manager throws to the caller.
			topCrippleStudsManager.ApplySettings(crippleSettings);
		}
		/// <summary>
		/// Does not apply trimmers, cripples and frame opening settings
		/// </summary>
		/// <param name="fOpening"></param>
		/// <param name="doc"></param>
		/// <param name="frame"></param>
		public static void ClearOpeningElementsExceptCripples(FrameOpening fOpening, Autodesk.Revit.DB.Document doc, TotalFrame frame) {
			try {
				// Both header types and the sill type are overwritten on the opening's own
				// settings object, which ApplyDefault then clones back into the opening as its
				// source.
				fOpening.OpeningSettings.HeaderType = OpeningHeaderType.L0Y0X0Y1Z;
				fOpening.OpeningSettings.TopSupportHeaderType = OpeningHeaderType.L0Y0X0Y1Z;
				fOpening.OpeningSettings.SillType = OpeningSillType.S0Y0X;
				// Passing fOpening.OpeningSettings as the default makes ApplyDefault replace the
				// settings with a copy of themselves. It then pushes the reset types onto the
				// header, sill, trimmers and cripple managers.
				ApplyDefault(fOpening, fOpening.OpeningSettings, doc, frame);
			}
			catch {

			}
		}
	}
}

/*
 * Holds the subset of dimension settings stored on a Revit dimension and the pieces that write it.
 * MeasurementSettingsFromDimensionConfig carries the directions, total and join flags and text
 * note data, and can test a dimension against its by-measure settings in a view.
 * MeasurementSettingsFromDimensionConfigSchemaProvider describes the storage schema.
 * DimensionSettingsPersister passes that provider to its base class and writes settings onto a
 * dimension through it.
 */
using ZenveFen.Common;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using Guid = System.Guid;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager
{
	public class MeasurementSettingsFromDimensionConfig
	{
		public VerticalDirection VerticalDirection { get; set; }
		public HorizontalDirection HorizontalDirection { get; set; }
		public bool IsTotalDimension { get; set; }
		public bool IsDiagonalTotalDimension { get; set; }
		/// <summary>
		/// Neither constructor sets this, so it stays 0 unless assigned.
		/// </summary>
		public int TotalMeasuredElementWithoutTotal { get; set; }
		public bool JoinMeasures { get; set; }
		public TextNoteData TextNoteData { get; set; }

		/// <summary>
		/// Leaves every property at its default, so TextNoteData stays null here.
		/// </summary>
		public MeasurementSettingsFromDimensionConfig()
		{
		}

		public MeasurementSettingsFromDimensionConfig(VerticalDirection verticalDirection, HorizontalDirection horizontalDirection, 
			TextNoteText textNoteText, MainTextNoteSettings mainTextNoteSettings, 
			bool isTotalDimension, bool joinMeasures, bool isDiagonalTotal = false)
		{
		    IsDiagonalTotalDimension = isDiagonalTotal;
			VerticalDirection = verticalDirection;
			HorizontalDirection = horizontalDirection;
			TextNoteData = new TextNoteData(textNoteText, mainTextNoteSettings);
			IsTotalDimension = isTotalDimension;
			JoinMeasures = joinMeasures;
		}

		/// <summary>
		/// Returns false when dim or view is null. isHorizontal comes from comparing the curve
		/// direction with the view's up direction, and isVertical from comparing it with the right
		/// direction. Example: a match on UpDirection with HorizontalDirection set to ByMeasure
		/// gives true, and IsDiagonalTotalDimension alone gives true for any non-null pair.
		/// </summary>
		public bool IsDimensionByMeasure(Dimension dim, View view)
		{
			if (dim != null && view != null)
			{
				var curveDirection = dim.Curve.GetVectorOfCurve();
				var isHorizontal = curveDirection.IsVectorsEqualAnySide(view.UpDirection);
				var isVertical = curveDirection.IsVectorsEqualAnySide(view.RightDirection);
				if ((isHorizontal && HorizontalDirection == HorizontalDirection.ByMeasure) ||
				    (isVertical && VerticalDirection == VerticalDirection.ByMeasure) ||
                     IsDiagonalTotalDimension)
				{
					return true;
				}
				return false;
			}

			return false;
		}
	}

	public class TextNoteData
	{
		public TextNoteText TextNoteText { get; set; }
		public MainTextNoteSettings MainTextNoteSettings { get; set; }

		public TextNoteData(TextNoteText textNoteText, MainTextNoteSettings mainTextNoteSettings)
		{
			TextNoteText = textNoteText;
			MainTextNoteSettings = mainTextNoteSettings;
		}

		public TextNoteData()
		{
		}
	}

	public class MeasurementSettingsFromDimensionConfigSchemaProvider : IProvider<GeneralElementSchema<MeasurementSettingsFromDimensionConfig>>
	{
		/// <summary>
		/// Each call builds a new schema descriptor with the same fixed identifier and names.
		/// </summary>
		public GeneralElementSchema<MeasurementSettingsFromDimensionConfig> Provide()
		{
			return new GeneralElementSchema<MeasurementSettingsFromDimensionConfig>(new Guid("39532933-3CFF-4AC5-B013-1A44C2F42D2D"), "Tools4Revit_SmartDimensions_DimensionInfo_Schema", 
				"Entity for persisting subset of dimension settings", "DimensionSettings");
		}
	}

	public class DimensionSettingsPersister : InfoFromExtendedDataSchemaProvider<MeasurementSettingsFromDimensionConfig>,
		IValueSetter<Dimension, MeasurementSettingsFromDimensionConfig>
	{
		public DimensionSettingsPersister() : base(new MeasurementSettingsFromDimensionConfigSchemaProvider())
		{
		}

		/// <summary>
		/// The result is true in every case, including when PersistanceSchemaProvider is null and
		/// nothing is written.
		/// </summary>
		public bool SetValue(Dimension element, MeasurementSettingsFromDimensionConfig info)
		{
			PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
			return true;
		}
	}
}

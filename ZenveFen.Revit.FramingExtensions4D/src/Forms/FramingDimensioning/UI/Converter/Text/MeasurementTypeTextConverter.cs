/*
 * Picks the caption for a measurement from its view and measurement type, using a two-level table
 * built once in the constructor. Front and Left views each describe the element's length along one
 * axis, while Top and Bottom share a width/height table. Diagonal measurements are captioned as
 * length in every view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.Enumerators;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Text
{
  public class MeasurementTypeTextConverter : IValueConverter
  {

    private const string _width = "Measure Width/Position";
    private const string _height = "Measure Height/Position";
    private const string _length = "Measure Length/Position";

    /// <summary>
    /// The outer key is the view type and the inner key is the measurement type. Top and Bottom
    /// point at the same inner dictionary instance, so changing one changes both.
    /// </summary>
    private Dictionary<ElementViewType, Dictionary<MeasurementType, string > > _measureMap;

    public MeasurementTypeTextConverter()
    {

      var byViewTypeHorizontalMap = new Dictionary<MeasurementType, string>
      {
        { MeasurementType.Horizontal, _width },
        { MeasurementType.Vertical, _height },
        { MeasurementType.Diagonal, _length },
      };

      // Front view: a horizontal measurement runs along the element's length, and a vertical one
      // measures height.
      var byViewTypeFramingFrontMap = new Dictionary<MeasurementType, string>
      {
        { MeasurementType.Horizontal, _length },
        { MeasurementType.Vertical, _height },
        { MeasurementType.Diagonal, _length },
      };

      // Left view: a horizontal measurement measures width, and a vertical one runs along the
      // length.
      var byViewTypeFramingLeftMap = new Dictionary<MeasurementType, string>
      {
        { MeasurementType.Horizontal, _width },
        { MeasurementType.Vertical,  _length },
        { MeasurementType.Diagonal, _length },
      };

      _measureMap = new Dictionary<ElementViewType, Dictionary<MeasurementType, string>>
      {
          {ElementViewType.Left, byViewTypeFramingLeftMap },
          {ElementViewType.Front, byViewTypeFramingFrontMap },
          {ElementViewType.Bottom, byViewTypeHorizontalMap },
          {ElementViewType.Top, byViewTypeHorizontalMap }
      };

    }


    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var measurementDetails = (MeasurementDetailsWrapper)value;

      // Example: a Left view with a vertical measurement returns "Measure Length/Position". A view
      // or type missing from the tables throws KeyNotFoundException.
      return _measureMap[measurementDetails.ViewType][measurementDetails.MeasurementType];

    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}

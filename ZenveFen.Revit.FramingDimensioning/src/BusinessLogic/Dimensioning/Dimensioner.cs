using Document = Autodesk.Revit.Creation.Document;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry.Extensions;

using System;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
    /// <summary>
    /// Creates dimensions from measurements, offsetting the dimension line by the type's snap
    /// distance scaled by the view.
    /// </summary>
    public class Dimensioner : IDimensioner
    {
        private Document _createDoc;
        private DimensionType _dimensionType;

        private double _textSize = 0.005;

        /// <summary>Creates dimensions for measurements.</summary>
        /// <param name="createDoc">Document where model should be created.</param>
        public Dimensioner(Document createDoc)
        {
            if (createDoc == null)
            {
                throw new ArgumentNullException("createDoc", "Document cannot be null for ViewCreator");
            }

            _createDoc = createDoc;
        }

        public double TextSize
        {
            get => _textSize;
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Text size cannot be less than 0");
                }
                _textSize = value;
            }
        }

        public DimensionType DimensionType
        {
            get { return _dimensionType; }
            set { _dimensionType = value; }
        }

        public Dimension CreateDimension(View view, MeasurementBase measurement)
        {
            return CreateDimension(view, measurement, 0);
        }

        /// <summary>
        /// Creates dimension by MeasurementBase.
        /// </summary>
        /// <param name="view">View of dimension.</param>
        /// <param name="measurement">Measurement that contains needed lines for creatinf the dimension.</param>
        /// <param name="offsetCoef">Offset from measurement to create. If 0 is given the dimension will be created without any offsets recomendation.
        /// If 1 is given the dimension will be created with default offset and etc.</param>
        /// <returns>Created dimension.</returns>
        public Dimension CreateDimension(View view, MeasurementBase measurement, double offsetCoef)
        {
            // Any coefficient of zero or below gives no offset at all.
            double offset = offsetCoef > 0 ? this.GetDimensionBaseOffset(DimensionType) : 0;

            // Offset is in model units, scaled by view scale. Example: snap 0.01, coefficient 2,
            // scale 50 moves the line 1.0 along the measurement direction.
            XYZ offsetVector = (measurement.Direction * offset) * offsetCoef * (view.Scale);

            Line dimensionLine = measurement.MeasureLine.MoveUnboundBy(offsetVector);

            if (measurement.MeasurementCategoryType == Measure.Enums.MeasurementCategory.Sloped)
            {
                if (measurement.RealMeasurementDirectionInSlopedStrFraming != null)
                {
                    // Sloped members measure along their real direction through the original
                    // origin, so the offset computed above is discarded.
                    dimensionLine = Line.CreateUnbound(measurement.MeasureLine.Origin, measurement.RealMeasurementDirectionInSlopedStrFraming);
                }
            }


            var dim = this.CreateDimension(view, dimensionLine, measurement.References);

            if (dim != null && (measurement.MeasurementCategoryType == Measure.Enums.MeasurementCategory.Sloped ||
                measurement.Tag == "DiagonalTotal"))
            {
                //Workaround bcs dimension for sloped measurement is not visible in 3D view.
                ElementTransformUtils.MoveElement(dim.Document, dim.Id, XYZ.BasisZ * 1);
                // Moving up and back leaves the position unchanged; the pair exists for the 3D
                // visibility workaround noted above.
                ElementTransformUtils.MoveElement(dim.Document, dim.Id, (XYZ.BasisZ).Negate() * 1);
            }

            return dim;
        }

        public Dimension CreateDimension(View view, Line dimensionLine, ReferenceArray refArray)
        {
            // Uses the current DimensionType; set it before creating dimensions.
            return DimensionUtilities.CreateDimension(view, dimensionLine, refArray, this.DimensionType);
        }

        private void InitializeDimension(Dimension dimension)
        {
            // Change text size.
            dimension.DimensionType.SetParameterValue(BuiltInParameter.TEXT_SIZE, TextSize);
        }

        #region Helpers

        /// <summary>
        ///     This function gets dimension line base offset dimensionline.
        /// </summary>
        /// <param name="dimensionType">Current DimensionType type.</param>
        private double GetDimensionBaseOffset(DimensionType dimensionType)
        {
            // Returns 0 when the type lacks the snap distance parameter.
            return dimensionType.GetParameterValueAsDouble(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST, 0);
        }

        #endregion Helpers
    }
}

/*
 * Builds a TextNoteFormulaEvaluator wired to two callbacks. One looks up parameters through a
 * SmartDimensionTextNoteParameterEvaluator bound to the document. The other reads a count of
 * measured elements from a dimension's stored settings.
 */
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.Common;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Manager;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class TextNoteFormuleEvaluatorFactory
    {

        private readonly Document _doc;
        private readonly IValueProvider<Element, MeasurementSettingsFromDimensionConfig> _smartDimensionInfoProvider;

        public TextNoteFormuleEvaluatorFactory(Document doc)
        {
            _doc = doc;
            _smartDimensionInfoProvider = new DimensionSettingsPersister();
        }

        public TextNoteFormulaEvaluator Create()
        {

            // A new parameter evaluator, and with it a repository lookup for the document, is made
            // on each Create call.
            return new TextNoteFormulaEvaluator(new SmartDimensionTextNoteParameterEvaluator(_doc).Evaluate, GetSmartDimensionsMeasuredElementCountWithoutTotal);
          
        }

        private int GetSmartDimensionsMeasuredElementCountWithoutTotal(Dimension dim , int defaultCount) {

            try
            {
                if (dim != null)
                {
                 
                    var info = this._smartDimensionInfoProvider.Provide(dim);

                    // A stored count of 3 returns 3; a stored -1, a null dimension, missing
                    // settings or any exception thrown while reading yields defaultCount.
                    if (info?.TotalMeasuredElementWithoutTotal != -1)
                        return info.TotalMeasuredElementWithoutTotal;
                }
            }
            catch
            {


            }

            return defaultCount;
              
        }
      
    }
}

/*
 * Evaluates a text note parameter for an element by forwarding the id to the
 * TextNoteParameterRepository obtained for the given document at construction.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class SmartDimensionTextNoteParameterEvaluator
    {
        private readonly TextNoteParameterRepository _textNoteParametersRepository;

        public SmartDimensionTextNoteParameterEvaluator(Document doc)
        {
            _textNoteParametersRepository = TextNoteParameterRepository.GetRepository(doc);
        }


        /// <summary>
        /// The result is returned as an untyped object, just as the repository gives it.
        /// </summary>
        public object Evaluate(string id, Element element)
        {
            return _textNoteParametersRepository.EvaluateParameter(id, element);           
        }
    }
}

/*
 * Copies the given wall types from one document into another by passing their element ids to a
 * cross-document duplication helper, with the helper's final argument set to false.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer
{
    public class WallTypesCopier : IElementTransfer<WallType>
    {
        public void Transfer(Document fromDocument, Document toDocument, IEnumerable<WallType> elements)
        {
            TransfferBetweenProjects.DuplicateElementsAcrossDocuments(fromDocument, elements.Select(x => x.Id).ToList(), toDocument, false);
        }
    }
}

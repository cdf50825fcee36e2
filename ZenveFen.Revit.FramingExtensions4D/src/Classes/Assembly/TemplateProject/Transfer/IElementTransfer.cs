/*
 * Declares transferring elements of type T from a source document to a target document.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer
{
    public interface IElementTransfer<T> where T: Element
    {
        void Transfer(Document fromDocument, Document toDocument, IEnumerable<T> elements);
    }
        }

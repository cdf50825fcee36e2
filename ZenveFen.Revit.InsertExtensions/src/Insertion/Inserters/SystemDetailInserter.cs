/*
 * Runs detail insertion over a system of element hosts rather than one host. For each insertion
 * point, the system decides which host applies. The document is taken from the first host, so the
 * system must hold at least one host, or First throws during construction.
 */
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Interfaces;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Inserters
{
    public partial class SystemDetailInserter : DetailInserterBase
    {
        private ElementHostSystem _elementHostSystem;

        public SystemDetailInserter(ElementHostSystem elementHostSystem, IDetailsLayouter detailsLayouter) 
            : base(elementHostSystem, elementHostSystem.ElementHosts.First().Element.Document, detailsLayouter)
        {
            _elementHostSystem = elementHostSystem;
        }

        protected override ElementHost GetElementHost(XYZ insertionPoint)
        {
            // The host choice is delegated entirely to the system, so the host can differ from one
            // insertion point to the next.
            return _elementHostSystem.GetElementHost(insertionPoint);
        }
    }
}

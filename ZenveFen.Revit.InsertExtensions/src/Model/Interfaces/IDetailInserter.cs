using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Insertion;

namespace ZenveFen.Revit.InsertExtensions.Model.Interfaces
{
    /// <summary>
    /// Inserts the details of a rule on a host.
    /// </summary>
    public interface IDetailInserter
    {
        IEnumerable<DetailInsertion> InsertDetails(SDRule rule);
    }
}

/*
 * Output format contract holding a document container, with FormatDataForPersistance taking the
 * parsed hosts and a separate PersistData step; each returns a bool.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public interface ICncFormat
    {

        DocumentContainer DocH { get; set; }

        bool FormatDataForPersistance(List<IParsedHost> parsedFrames);

        bool PersistData();
    }
}

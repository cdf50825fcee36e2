/*
 * Supplies the frame text parameters for naming by delegating to
 * FileNamingPartsProvider.CollectFileNamingTextParameters with flags true and false.
 */
using System.Collections.Generic;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.ElementExtentions;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.BuisnessLogic.Providers
{
    public static class NamingPartsProvider
    {
        public static List<ParamInfo> CollectFramesTextParameters(DocumentContainer docH)
        {
            return FileNamingPartsProvider.CollectFileNamingTextParameters(docH, true, false);
        }
    }
}

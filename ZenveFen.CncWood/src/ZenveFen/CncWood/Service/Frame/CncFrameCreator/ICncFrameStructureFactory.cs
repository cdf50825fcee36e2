/*
 * Builds CncFrame structures from a document and a list of elements of the generic type T.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.ElementExtentions;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator
{
    public interface ICncFrameStructureFactory<T>
    {
        List<CncFrame> CreateCncFrameStructure(DocumentContainer docH, List<T> elements);
    }
}

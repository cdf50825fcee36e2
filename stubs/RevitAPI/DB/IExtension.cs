// Stand-in for Autodesk.Revit.DB.IExtension (Revit API): the ends of a framing member that may be extended
// to meet others; end 0 is the start, 1 the end.
namespace Autodesk.Revit.DB
{
    public interface IExtension
    {
        bool get_Extended(int end);

        void set_Extended(int end, bool extended);
    }
}

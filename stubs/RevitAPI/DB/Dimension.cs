// Stand-in for Autodesk.Revit.DB.Dimension (RevitAPI.dll): a dimension along a line between references.
namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        internal Dimension(Document document, View view, Line line, ReferenceArray references) : base(document)
        {
            View = view;
            Curve = line;
            References = references;
        }

        public View View { get; }
        public Curve Curve { get; }
        public ReferenceArray References { get; }

        public DimensionType DimensionType
        {
            get => Document.GetElement(GetTypeId()) as DimensionType;
            set => ChangeTypeId(value.Id);
        }
    }
}

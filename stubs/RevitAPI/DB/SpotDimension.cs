// Stand-in for Autodesk.Revit.DB.SpotDimension (Revit API): a spot dimension (elevation, coordinate or
// slope) in a view, at one reference.
namespace Autodesk.Revit.DB
{
    public class SpotDimension : Dimension
    {
        /// <summary>Stand-in: a spot dimension of the view at the reference.</summary>
        public SpotDimension(View view, Reference reference) : base(view, null, MakeArray(reference), null)
        {
        }

        private static ReferenceArray MakeArray(Reference reference)
        {
            var references = new ReferenceArray();
            references.Append(reference);
            return references;
        }
    }
}

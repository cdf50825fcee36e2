// Stand-in for Autodesk.Revit.DB.UV (Revit API): a 2D point in a face's parameter space.
namespace Autodesk.Revit.DB
{
    public class UV
    {
        public UV() { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public static UV Zero => new UV(0, 0);

        public double U { get; }
        public double V { get; }
    }
}

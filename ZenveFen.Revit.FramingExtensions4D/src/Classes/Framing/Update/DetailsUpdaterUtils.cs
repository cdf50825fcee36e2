/*
 * Provides an extension that returns a planar face's normal, optionally mapped through a
 * transform, and a small result class that pairs a point with a flag exempting that position from
 * deletion by opening protection boxes.
 */
using System.Windows;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public static class DetailsUpdaterUtils
    {
        public static XYZ GetNormal(this PlanarFace f, Transform t, bool useTransform = true)
        {
            try
            {
                XYZ normal = f.FaceNormal;
                try
                {
                    // The face origin's X and Y are passed as UV parameters; if ComputeNormal
                    // throws, the FaceNormal value read above stays the result.
                    normal = f.ComputeNormal(new UV(f.Origin.X, f.Origin.Y));
                }
                catch { }

                try
                {
                    // The transform is applied only when one is given and useTransform is true; if
                    // OfVector throws, the untransformed normal is returned.
                    if (t != null && useTransform)
                    {
                        normal = t.OfVector(normal);
                    }
                }
                catch { }

                return normal;
            }
            catch { }
            // Reached only when something outside the inner catches throws, such as reading
            // FaceNormal, so callers must handle a null normal.
            return null;
        }
    }

    public class InersectionResult
    {
        /// <summary>
        /// The position the result refers to.
        /// </summary>
        public XYZ Point;
        /// <summary>
        /// When true, an element created at Point is kept when opening protection boxes clean up
        /// elements.
        /// </summary>
        public bool DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;

        public InersectionResult(XYZ point, bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
        {
            this.Point = point;
            this.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
        }
    }
}

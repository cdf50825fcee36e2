/*
 * Holds a Revit Part together with its TwoBoundingPlanes in one mutable object.
 */
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class PartAndItsBounds
    {
        public Part Part { get; set; }     
        public TwoBoundingPlanes Bounds { get; set; }
        /// <summary>
        /// Assigns both arguments unchecked, so either property may be null.
        /// </summary>
        public PartAndItsBounds(Part part, TwoBoundingPlanes bounds)
        {
            Part = part;
            Bounds = bounds;
        }
    }
}

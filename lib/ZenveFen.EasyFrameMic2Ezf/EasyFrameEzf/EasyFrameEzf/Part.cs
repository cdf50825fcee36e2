/*
 * Plain data holder with settable properties and no logic. The point lists stay null until
 * assigned. Nothing here checks that ids, sizes or offsets agree with each other.
 */
using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    /// <summary>
    /// A member of a building component: its outlines in elevation and in plan, its names and its
    /// sizes in inches.
    /// </summary>
    public class Part
    {
        public List<PlotPoint> ElevationPoints { get; set; }

        public List<PlotPoint> PlanviewPoints { get; set; }

        public string PartUniqueId { get; set; }

        public string Material { get; set; }

        public string PartTypeName { get; set; }

        /// <summary>
        /// FamilyTypeId is an int while PartId and PartUniqueId are strings, and no code here links
        /// them.
        /// </summary>
        public int FamilyTypeId { get; set; }

        public string PartId { get; set; }

        public bool CutMe { get; set; }

        public int BundleLayer { get; set; }

        public string SpecialInstructions { get; set; }

        public string SubAssemblyName { get; set; }

        /// <summary>
        /// The three sub-assembly numbers are set independently, and no code here derives one from
        /// the others.
        /// </summary>
        public double SubAssemblyInnerWidth { get; set; }

        public double SubAssemblyStartX { get; set; }

        public double SubAssemblyEndX { get; set; }

        public double SheathingOffsetLeft { get; set; }

        public double SheathingOffsetRight { get; set; }

        public double Thickness { get; set; }

        public double Width { get; set; }

        public double BuildingComponentDepth { get; set; }

        public double ComponentHeight { get; set; }

        public double ComponentLength { get; set; }
    }
}

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts
{
    using System.Collections.Generic;
    using ZenveFen.CompoundStructureExtensions.Classes;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split;

    /// <summary>
    /// A compound layer together with its parts and flags that say how those parts are handled.
    /// </summary>
    public class LayerAndParts
    {
        /// <summary>
        /// The layer
        /// </summary>
        public CompoundStructureLayerInfo Layer;
        /// <summary>
        /// True pokud jsou parts z nesheathingLayer
        /// </summary>
        public bool IsFromNonSheathingLayer;

        /// <summary>
        /// Gets or sets a value indicating whether [hide part].
        /// </summary>
        /// <value><c>true</c> if [hide part]; otherwise, <c>false</c>.</value>
        public bool HidePart;
        /// <summary>
        /// The parts
        /// </summary>
        public List<Autodesk.Revit.DB.Part> Parts = new List<Autodesk.Revit.DB.Part>();
        /// <summary>
        /// True pokud se provede splitt dane part
        /// </summary>
        public bool SplitParts = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerAndParts"/> class.
        /// </summary>
        public LayerAndParts()
        {
        }
    }
}

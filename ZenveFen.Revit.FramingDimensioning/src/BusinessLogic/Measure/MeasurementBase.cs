/*
 * Holds the data for one framing dimension: a measure line, the Revit references it spans, a
 * direction and a category, plus a test for the sloped category. The constructor starts with empty
 * references and duplicates and a zero direction, while MeasureLine stays unset until assigned.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class MeasurementBase
    {
        #region Properties
        public XYZ RealMeasurementDirectionInSlopedStrFraming { get; set; }
        public XYZ PerpendicularToRealMeasurementDirectionInSlopedStrFraming { get; set; }
        public virtual Line MeasureLine { get; set; }
        public virtual ReferenceArray References { get; set; }
        /// <summary>
        /// Keyed by string, so two references under the same key cannot both be kept.
        /// </summary>
        public virtual Dictionary<string, Reference> DuplicateReferences { get; set; } 
        public virtual XYZ Direction { get; set; }
        public Enums.MeasurementCategory MeasurementCategoryType { get; set; }
        public string Tag { get; set; }
        #endregion

        #region Constructor
        public MeasurementBase()
        {
            Initialize();
        }
        #endregion

        #region Methods
        private void Initialize()
        {
            References = new ReferenceArray();
            DuplicateReferences = new Dictionary<string, Reference>();
            Direction = XYZ.Zero;
        }
        public virtual void MoveTo(XYZ point)
        {
            // Stores the line returned by the geometry extension back into MeasureLine.
            MeasureLine = MeasureLine.MoveTo(point);
        }

        public bool IsSlopedStrFraming()
        {
            // True only for the Sloped category; any other category gives false.
            return MeasurementCategoryType == Enums.MeasurementCategory.Sloped;
        }
        #endregion
    }
}

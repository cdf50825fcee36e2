/*
 * Configures how one element is dimensioned: which totals are drawn, the side each goes on, the
 * base offset, the dimension type and nested opening and cut settings. A new rule measures both
 * totals, with the horizontal total on Top and the vertical total on Right. It also gets an offset
 * of 1.5, a new Guid and a default name.
 */
using System;
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Config;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class ElementMeasureRule : IConfiguration
    {
        public Guid ID { get; set; }
        public string Name { get; set; }

        public bool MeasureVerticalTotal { get; set; }
        public bool MeasureHorizontalTotal { get; set; }
        /// <summary>
        /// The horizontal total's side takes a VerticalDirection value and the vertical total's
        /// side takes a HorizontalDirection value.
        /// </summary>
        public VerticalDirection HorizontalTotalDimensionSide { get; set; }
        public HorizontalDirection VerticalTotalDimensionSide { get; set; }
        public double BaseOffset { get; set; }
        public DisplayModel DimensionType { get; set; }
        public OpeningSettings OpeningSettings { get; set; }
        public CutsSettings CutsSettings { get;set; }

        public ElementMeasureRule()
        {
            this.BaseOffset = 1.5;
            this.DimensionType = new DisplayModel();
            this.HorizontalTotalDimensionSide = VerticalDirection.Top;
            this.VerticalTotalDimensionSide = HorizontalDirection.Right;
            this.MeasureVerticalTotal = true;
            this.MeasureHorizontalTotal = true;
            this.OpeningSettings = new OpeningSettings();
            this.CutsSettings = new CutsSettings();
            this.ID = Guid.NewGuid();
            this.Name = "Default Element Configuration";
        }
    }
}

using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// A member's end formulas run for the ends asked for; the formulas' angle functions give 0
    /// where they have no value, so one bad angle does not spread through a member's formulas.
    /// </summary>
    public class FormulaEndsTests
    {
        [Theory]
        [InlineData(CalculateFormulasForEnds.Both, true, true)]
        [InlineData(CalculateFormulasForEnds.Start, true, false)]
        [InlineData(CalculateFormulasForEnds.End, false, true)]
        public void TheEndsAskedFor_AreCalculated(CalculateFormulasForEnds ends, bool start, bool end)
        {
            Assert.Equal(start, ends.IsStartCalculatable());
            Assert.Equal(end, ends.IsEndCalculatable());
        }

        [Fact]
        public void AnglesWithoutAValue_GiveZero_OthersTheirFunction()
        {
            Assert.Equal(0, AutoFormulaManagerBase.sin(double.PositiveInfinity));
            Assert.Equal(0, AutoFormulaManagerBase.cos(double.NaN));
            Assert.Equal(1, AutoFormulaManagerBase.tan(Math.PI / 4), 9);
            Assert.Equal(0.5, AutoFormulaManagerBase.sin(Math.PI / 6), 9);
        }

        [Fact]
        public void AWoodPlatesCutEnd_IsExtendedByTheMembersAtThatEnd_NotThoseAtItsStart()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out _, out FamilyInstance plate, out _);
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            frame.CommonWallFrameInfo.ToolsSettings = new ToolSettings();
            // A plate whose right end is cut at 0.3 rad; members of 0.1 ft flange: two at that end, one at its start.
            foreach (var (name, type, value) in new (string, StorageType, object)[] { ("Usage", StorageType.String, "Plate"), ("Top&Bottom Plate", StorageType.Integer, 1), ("Right", StorageType.Integer, 1),
                ("FM End", StorageType.Integer, 1), ("Slope_Angle_End", StorageType.Double, 0.3), ("End Flange", StorageType.Double, 0.1),
                ("FM Start Number", StorageType.Integer, 1), ("FM End Number", StorageType.Integer, 2), ("Calculated_End_Extension", StorageType.Double, 0.0) })
                plate.AddParameter(new Parameter(name, type, value));
            WallPlusType tool = GLOBAL_STATE.WPT;
            GLOBAL_STATE.WPT = WallPlusType.Wood;
            try
            {
                FramingElementJobsTests.InTransaction(doc, () => { BeamAutoParameterFiller.AutoCalculateFormulas(plate, frame, CalculateFormulasForEnds.End); return Result.Succeeded; });
            }
            finally
            {
                GLOBAL_STATE.WPT = tool;
            }

            // Half a flange back, then both members' flanges on, along the cut.
            Assert.Equal(-(2 * 0.1 - 0.1 / 2) / Math.Cos(0.3), plate.LookupParameter("Calculated_End_Extension").AsDouble(), 9);
        }
    }
}

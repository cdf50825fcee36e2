/*
 * Runs the command that edits structural connection types end to end on an in-memory document. The
 * document holds one connection type with a Thickness of 0.03. A scripted ModifyForm types 0.05
 * into the first grid row, and the test then checks that the parameter holds 0.05.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.Extentions.UValue;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Tests.SortAndCope;
using ZenveFen.Tests.Utilities;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Tests.FramingExtensions4D.Forms
{
    public class ModifyStructuralTypesTests : AppDataTestBase
    {
        [Fact]
        public void ModifyStructuralConnectionTypes_WritesTheValueChangedInTheDialogToTheType()
        {
            ApplicationData.GetFileName("_ElementInfoDataStrConnections.xml", true);
            var doc = new Document();
            var family = new Family { Name = "Plate" };
            doc.AddElement(family);
            var type = new FamilySymbol(family) { Name = "P10", Category = new Category(BuiltInCategory.OST_StructConnections) };
            Parameter thickness = type.AddParameter(new Parameter("Thickness", StorageType.Double, 0.03));
            doc.AddElement(type);
            // The handler runs when ModifyForm is shown; it writes the text "0.05", so turning it
            // into a double is left to the form's code.
            StandInFraming.AnswerDialog<ModifyForm>(form =>
                ((DataGridView)form.Controls.Find("gridElements", true)[0]).Rows[0].Cells["Thickness"].Value = "0.05");

            Result result = FramingElementJobsTests.InTransaction(doc, () => ModifyStructuralConnectionsForm.ModifyStructuralConnectionTypes(StandInFraming.Open(doc)));

            Assert.Equal(Result.Succeeded, result);
            // The Parameter object kept from setup is read after the command, so the value must
            // have been written onto that same parameter.
            Assert.Equal(0.05, thickness.AsDouble());
        }
    }
}

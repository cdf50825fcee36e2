using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.SortAndCope.ExternalCommands;
using ZenveFen.Tests.CncWood;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.SortAndCope
{
    /// <summary>
    /// The Cope action as Core runs it once the licence is granted: the user picks the member to
    /// cope, then the member it meets, and gives the coping distance.
    /// </summary>
    public class CopeCommandTests
    {
        [Fact]
        public void CopeSelected_ExtendsThePickedMemberToTheOther_AndCopesIt()
        {
            UIApplication uiApp = OpenWithJoistAndMainPicked(out FamilyInstance main, out FamilyInstance joist);
            AnswerCopingDistance("25");

            Result result = ExternalCommandCope.CopeSelected(uiApp);

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { main.Id }, joist.GetCopingIds());
            Assert.Equal(-100 * Mm, StartCutback(joist), 9);
            Assert.Equal(0, EndCutback(joist));
            Assert.Equal(25 * Mm, joist.LookupParameter("Coping Distance").AsDouble(), 9);
            Assert.Empty(main.GetCopingIds());
        }

        [Fact]
        public void CopeSelected_AfterAWrongPick_AsksForTheMemberToCopeFirst()
        {
            UIApplication uiApp = OpenWithJoistAndMainPicked(out FamilyInstance main, out FamilyInstance joist, true);

            (Result _, string shown) = CncExportJobTests.WithTheMessageShown(() => ExternalCommandCope.CopeSelected(uiApp));

            Assert.StartsWith("Pick the member to cope", shown);
        }

        [Fact]
        public void CopeSelected_WhenThePickIsCancelled_EndsTheCommand()
        {
            UIApplication uiApp = OpenWithJoistAndMain(out FamilyInstance main, out FamilyInstance joist);

            // Were the cancel not to end the command, it would ask for the picks again: the user then
            // picks both members and closes the distance dialog, so that the command ends all the same.
            var closer = new Timer { Interval = 50 };
            closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList().ForEach(f =>
            {
                uiApp.ActiveUIDocument.Selection.AddPick(new Reference(joist));
                uiApp.ActiveUIDocument.Selection.AddPick(new Reference(main));
                f.Close();
            });
            closer.Start();
            try
            {
                Assert.Equal(Result.Cancelled, ExternalCommandCope.CopeSelected(uiApp));
            }
            finally
            {
                closer.Stop();
            }
        }
    }
}

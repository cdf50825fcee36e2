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
    }
}

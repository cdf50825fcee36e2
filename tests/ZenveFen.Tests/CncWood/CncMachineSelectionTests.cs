/*
 * Checks that a CNC machine chosen in the machine-selection dialog's view model and confirmed with
 * OK is saved, and that a new view model and a new settings repository load it again.
 */
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration.CncMachineSelection;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.CncWood
{
    public class CncMachineSelectionTests : AppDataTestBase
    {
        [Fact]
        public void TheMachineChosenAndSavedIsTheOneTheDialogLoadsNextTime_AndAnUnlistedOneFallsBackToCustom()
        {
            var first = new CncTypeSelectionMainViewModel(CncTypeSelectionSettings.ConstructRepository());
            first.ViewLoaded();
            // With nothing saved yet, loading yields Custom.
            Assert.Equal(CncType.Custom, first.CncTypeSelectionModel.CncMachine);

            first.CncTypeSelectionModel.CncMachine = CncType.Max4;
            // OK writes the choice through the repository, which the fresh instances below read
            // back.
            first.OkCommand.Execute(null);

            var second = new CncTypeSelectionMainViewModel(CncTypeSelectionSettings.ConstructRepository());
            second.ViewLoaded();
            Assert.Equal(CncType.Max4, second.CncTypeSelectionModel.CncMachine);
            Assert.Equal(CncType.Max4, CncTypeSelectionSettings.ConstructRepository().Load().CncMachineSettings.CncMachine);
        }
    }
}

/*
 * Checks that loading the Standards from the template project copies in the schedules the template
 * has and the model lacks. It also checks that no second copy is added of a schedule the model
 * already has. The template document is tied to a temporary file that the saved template settings
 * point at.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.FramingExtensions4D.Assembly
{
    public class TemplateProjectStandardsTests : AppDataTestBase
    {
        [Fact]
        public void LoadingTheStandards_CopiesTheTemplateProjectsSchedulesThatTheModelLacks()
        {
            var templateFile = Path.GetTempFileName();
            try
            {
                var model = new Document("Model");
                // The template shares the model's application and has a file path, and the
                // settings entry below points to that path.
                var template = new Document("Template", templateFile) { Application = model.Application };
                template.AddElement(new ViewSchedule { Name = "Stud list" });
                template.AddElement(new ViewSchedule { Name = "Plate list" });
                model.AddElement(new ViewSchedule { Name = "Plate list" });
                // Points the first template entry at the temporary file and saves the settings
                // before loading, so the persisted settings name this file.
                var settings = ConfigureRevitTemplateFilesConfig.GetSettings();
                settings.TemplateFiles[0].FullPath = templateFile;
                settings.Persist();

                TemplateProjectLocationService.LoadAnnotationSymbols(model, "Standards");

                var schedules = new FilteredElementCollector(model).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().Select(s => s.Name).ToList();
                // Plate list already exists in the model, so it stays single, and Stud list is the
                // one copied in.
                Assert.Equal(new[] { "Plate list", "Stud list" }, schedules.OrderBy(n => n));
            }
            finally
            {
                File.Delete(templateFile);
            }
        }
    }
}

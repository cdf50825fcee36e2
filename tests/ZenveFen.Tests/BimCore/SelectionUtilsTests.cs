/*
 * Checks that SelectionUtils.GetValidSelectedElements keeps only the selected ids that resolve to
 * elements with a valid category, in selection order. It also checks that
 * CategoryUtils.GetCategories gives each category of that result once.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.BimCore.Utils;

namespace ZenveFen.Tests.BimCore
{
    /// <summary>
    /// The selected elements that the parameter services read, and their categories.
    /// </summary>
    public class SelectionUtilsTests
    {
        [Fact]
        public void GetValidSelectedElements_DropsInvalidIdsAndCategories_AndGetCategoriesGivesEachOnce()
        {
            var doc = new Document();
            var walls = new Category(new ElementId(-2000011), "Walls");
            var wall1 = new Element { Category = walls };
            var wall2 = new Element { Category = walls };
            // An element whose category has the invalid id counts as having none and is dropped.
            var noCategory = new Element { Category = new Category(ElementId.InvalidElementId, "") };
            foreach (var element in new[] { wall1, wall2, noCategory }) doc.AddElement(element);
            var uiDoc = new UIDocument(doc);
            // The selection mixes two walls, the invalid id and the uncategorised element; only
            // the walls remain, in the order selected, and their shared category is listed once.
            uiDoc.Selection.SetElementIds(new[] { wall1.Id, ElementId.InvalidElementId, noCategory.Id, wall2.Id });

            var selected = SelectionUtils.GetValidSelectedElements(uiDoc).ToList();

            Assert.Equal(new[] { wall1, wall2 }, selected.Select(x => x.E));
            Assert.Equal(new[] { walls }, CategoryUtils.GetCategories(selected));
            // An empty document with nothing selected gives no elements and so no categories.
            Assert.Empty(CategoryUtils.GetCategories(SelectionUtils.GetValidSelectedElements(new UIDocument(new Document()))));
        }
    }
}

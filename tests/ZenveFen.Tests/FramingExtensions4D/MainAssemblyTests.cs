/*
 * Checks how MainAssemblyAndCopies chooses the main assembly among assemblies that share one type,
 * and which assemblies it gathers for that type. NewAssembly adds a structural framing instance
 * and wraps it in an assembly inside a transaction through FramingElementJobsTests.InTransaction.
 * ChangeTypeId then places chosen assemblies on a common type. The selector passed in decides the
 * main assembly: GetMainAssemblieByOwningViews prefers one that owns views, while a null selector
 * makes the oldest the main one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class MainAssemblyTests
    {
        private static AssemblyInstance NewAssembly(Document document)
        {
            // The instance has no symbol; only its category is used, and it also serves as the
            // assembly's naming category below.
            var member = new FamilyInstance(null) { Category = new Category(BuiltInCategory.OST_StructuralFraming) };
            document.AddElement(member);
            return FramingElementJobsTests.InTransaction(document, () => AssemblyInstance.Create(document, new List<ElementId> { member.Id }, member.Category.Id));
        }

        [Fact]
        public void OfAssembliesOfOneType_TheOneOwningTheViewsIsMain_AndTheOthersAreItsCopies()
        {
            var document = new Document();
            var first = NewAssembly(document);
            var copy = NewAssembly(document);
            var other = NewAssembly(document);
            // copy joins first's type, while other keeps a type of its own and must stay out of
            // the group.
            copy.ChangeTypeId(first.GetTypeId());
            // Only copy owns a view, a front elevation detail section, so it becomes main even
            // though first was created earlier.
            FramingElementJobsTests.InTransaction(document, () => { AssemblyViewUtils.CreateDetailSection(document, copy.Id, AssemblyDetailViewOrientation.ElevationFront); return Autodesk.Revit.UI.Result.Succeeded; });

            var mainAndCopies = new MainAssemblyAndCopies(first, FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);

            Assert.Equal(copy.Id, mainAndCopies.MainAssemblie.Id);
            // The expected order lists first before copy, so the group keeps creation order rather
            // than putting the main assembly first.
            Assert.Equal(new[] { first.Id, copy.Id }, mainAndCopies.AllAssembliesOfMainType.Select(a => a.Id));
            Assert.DoesNotContain(other.Id, mainAndCopies.AllAssembliesOfMainType.Select(a => a.Id));
        }

        [Fact]
        public void WhenNoAssemblyOfTheTypeOwnsViews_TheOldestIsMain_ByTheDefaultChoice_AndTheGivenOneByTheViewsChoice()
        {
            var document = new Document();
            var first = NewAssembly(document);
            var second = NewAssembly(document);
            second.ChangeTypeId(first.GetTypeId());

            // The cast selects the Func overload for the null argument. With no selector, first,
            // the older assembly, is main even though second was passed in.
            Assert.Equal(first.Id, new MainAssemblyAndCopies(second, (Func<List<AssemblyInstance>, AssemblyInstance>)null).MainAssemblie.Id);
            // When no assembly of the type owns a view, the views-based choice returns the
            // assembly it was given.
            Assert.Equal(second.Id, new MainAssemblyAndCopies(second, FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews).MainAssemblie.Id);
        }
    }
}

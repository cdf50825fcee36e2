/*
 * Checks that GetPreAndPost splits a type name around its first size, such as 2x4 or 1.5 x 9.25,
 * keeping the surrounding spaces, and returns two empty strings when there is no size.
 */
using Xunit;
using ZenveFen.Revit.Extentions.Forms;

namespace ZenveFen.Tests.RevitExtentions
{
    public class CategoryBrowserControllerTests
    {
        [Theory]
        [InlineData("Stud 2x4 SPF", "Stud ", " SPF")]
        [InlineData("Beam 1.5 x 9.25", "Beam ", "")]
        [InlineData("Plain", "", "")]
        public void GetPreAndPost_KeepsTheTextAroundTheFirstSize(string name, string expectedPre, string expectedPost)
        {
            CategoryBrowserController.GetPreAndPost(name, out string pre, out string post);

            Assert.Equal(expectedPre, pre);
            Assert.Equal(expectedPost, post);
        }
    }
}

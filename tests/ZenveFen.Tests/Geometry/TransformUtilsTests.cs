/*
 * Checks TransformUtils.IsTwoTransformsEqual. A copy of a quarter turn about a point equals it;
 * transforms with differing bases or a differing origin do not, and a null second transform gives
 * false instead of an error.
 */
using System;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Geometry;

namespace ZenveFen.Tests.Geometry
{
    public class TransformUtilsTests
    {
        [Fact]
        public void IsTwoTransformsEqual_ComparesOriginAndEachBasis()
        {
            // Turning the origin a quarter turn about (1, 2, 0) moves it to (3, 1, 0). The
            // rotation thus differs from Identity in both origin and basis, while the translation
            // below changes the origin only.
            var turned = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, new XYZ(1, 2, 0));

            Assert.True(TransformUtils.IsTwoTransformsEqual(turned, new Transform(turned)));
            Assert.False(TransformUtils.IsTwoTransformsEqual(Transform.Identity, turned));
            Assert.False(TransformUtils.IsTwoTransformsEqual(Transform.Identity, Transform.CreateTranslation(new XYZ(0, 0, 1))));
            Assert.False(TransformUtils.IsTwoTransformsEqual(Transform.Identity, null));
        }
    }
}

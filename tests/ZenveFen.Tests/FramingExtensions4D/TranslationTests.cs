/*
 * Checks that the TranslationManager singleton returns the text stored for a key, here the label
 * of the maximum length constraint.
 */
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Translation;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class TranslationTests
    {
        [Fact]
        public void Translate_ReadsTheKeysTextFromThePartsStringTable()
        {
            Assert.Equal("Max Length Constrain", TranslationManager.Instance.Translate("labelMaxLengthConstrain"));
        }
    }
}

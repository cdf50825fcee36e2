using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Turns a localized text into the runs of a text block; the parts between &lt;b&gt; and
    /// &lt;/b&gt; come out bold.
    /// </summary>
    public static class LocalizationUtils
    {
        public static List<Inline> GetInlinesList(string text)
        {
            var inlines = new List<Inline>();
            var parts = Regex.Split(text ?? string.Empty, "(<b>.*?</b>)", RegexOptions.Singleline);
            foreach (var part in parts)
            {
                if (part.Length == 0)
                {
                    continue;
                }
                if (part.StartsWith("<b>") && part.EndsWith("</b>"))
                {
                    inlines.Add(new Bold(new Run(part.Substring(3, part.Length - 7))));
                }
                else
                {
                    inlines.Add(new Run(part));
                }
            }
            return inlines;
        }
    }
}

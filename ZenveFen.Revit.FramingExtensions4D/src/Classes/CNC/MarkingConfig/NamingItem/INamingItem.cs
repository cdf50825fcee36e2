/*
 * Describes one part of a marking name: a value read from a Revit element, with a prefix and
 * suffix around it. It also holds selection flags and raises change notifications so that views
 * can bind to it.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    using System.ComponentModel;
    using Autodesk.Revit.DB;

    public interface INamingItem : INotifyPropertyChanged
    {
        string GUID { get; set; }

        string Prefix { get; set; }

        string Suffix { get; set; }

        string DisplayName { get; set; }

        string ActualDisplayName { get; }

        bool IsSelected { get; set; }

        bool IsSelectedSelected { get; set; }

        string GetValue(Element element);

        bool IsValueEmpty(Element element);
    }
}

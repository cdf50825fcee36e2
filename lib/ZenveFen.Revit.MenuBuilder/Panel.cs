using System.Collections.Generic;

namespace ZenveFen.Revit.MenuBuilder
{
    /// <summary>
    /// A ribbon panel as it is to be built: its title and its items, in order. MenuCreator makes it in
    /// Revit.
    /// </summary>
    public class Panel
    {
        public Panel(string id, string title)
        {
            Id = id;
            Title = title;
        }

        public string Id { get; }

        public string Title { get; }

        public List<MenuItem> Items { get; } = new List<MenuItem>();
    }
}

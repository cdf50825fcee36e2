/*
 * Picks a style for each item container: MenuItem items get the MenuItemBaseStyle resource found
 * from the owning ItemsControl, and anything else falls back to the base StyleSelector.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    public class MyStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            var itemsControl = ItemsControl.ItemsControlFromItemContainer(container);
            int index = itemsControl.ItemContainerGenerator.IndexFromContainer(container);

            if (item is MenuItem)
                return (Style) itemsControl.FindResource("MenuItemBaseStyle");
            return base.SelectStyle(item, container);
        }
    }
}

using System.Windows;
using System.Windows.Media;

namespace QuickSettingsEditor
{
    /// <summary>
    /// Walks the visual tree from a control: up to its nearest parent of a type, or down to a
    /// named child of a type.
    /// </summary>
    public static class UIHelper
    {
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        /// <summary>The first descendant of type T with this name (depth first), or null.</summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T;
                if (found != null && found.Name == childName)
                    return found;
                found = FindChild<T>(child, childName);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

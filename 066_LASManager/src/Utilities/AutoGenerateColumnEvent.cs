/*
 * Lets XAML attach an ICommand to a DataGrid that runs each time the grid auto-generates a column.
 * The command receives the event arguments as its parameter, so it can rename, replace or cancel
 * that column. Setting the property hooks the grid's AutoGeneratingColumn event, and clearing it
 * removes the hook.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LASManager.Utilities
{
    public class AutoGenerateColumnEvent
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command",
                                                typeof(ICommand),
                                                typeof(AutoGenerateColumnEvent),
                                                new PropertyMetadata(null, CommandPropertyChanged));
        public static void SetCommand(DependencyObject o, ICommand value)
        {
            o.SetValue(CommandProperty, value);
        }

        public static ICommand GetCommand(DependencyObject o)
        {
            return o.GetValue(CommandProperty) as ICommand;
        }

        private static void CommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only DataGrid targets are wired up. On other elements the value is stored but never
            // invoked.
            var element = d as DataGrid;
            if (element != null)
            {
                // Removing the handler before adding it keeps a single subscription when the
                // command changes. The shared static handler reads the current command at each
                // event.
                if (e.OldValue != null)
                    element.AutoGeneratingColumn -= OnAutoGeneratingColumn;
                if (e.NewValue != null)
                    element.AutoGeneratingColumn += OnAutoGeneratingColumn;
            }
        }

        private static void OnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            var d = sender as DependencyObject;
            if (d != null)
            {
                var command = d.GetValue(CommandProperty) as ICommand;
                // The command runs only if CanExecute accepts these event arguments.
                if (command != null && command.CanExecute(e))
                    command.Execute(e);
            }
        }
    }
}

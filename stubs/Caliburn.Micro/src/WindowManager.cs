// Stands in for Caliburn.Micro's WPF platform assembly (Caliburn.Micro.Platform): AssemblySource,
// IWindowManager/WindowManager with view location and name-convention binding (actions with their
// Can guards and coroutines, toggles, selected items, validation of IDataErrorInfo models),
// Message.Attach, the synchronous Publish of older versions and a WPF PlatformProvider that closes views.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]

namespace Caliburn.Micro
{
    /// <summary>The assemblies views and view models are looked up in.</summary>
    public static class AssemblySource
    {
        public static readonly BindableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }

    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context, IDictionary<string, object> settings);
        void ShowWindow(object rootModel, object context, IDictionary<string, object> settings);
    }

    /// <summary>Shows a view model in the window its view (…ViewModel -> …View) is, or is put in.</summary>
    public class WindowManager : IWindowManager
    {
        /// <summary>
        /// context is ignored here; Caliburn.Micro uses it to choose among several views of one
        /// model.
        /// </summary>
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, settings).Show();
        }

        protected virtual Window CreateWindow(object rootModel, IDictionary<string, object> settings)
        {
            if (!(PlatformProvider.Current is WpfPlatformProvider))
                PlatformProvider.Current = new WpfPlatformProvider();
            UIElement view = ViewLocator.LocateAndBind(rootModel);
            Window window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
            if (rootModel is IHaveDisplayName && !(view is Window))
                window.SetBinding(Window.TitleProperty, "DisplayName");
            if (settings != null)
            {
                foreach (KeyValuePair<string, object> pair in settings)
                {
                    PropertyInfo property = typeof(Window).GetProperty(pair.Key);
                    if (property != null)
                        property.SetValue(window, pair.Value, null);
                }
            }
            Window owner = Application.Current == null ? null : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (owner != null && owner != window)
                window.Owner = owner;
            IActivate activate = rootModel as IActivate;
            if (activate != null)
                activate.ActivateAsync();
            // No IGuardClose check is made before closing here, unlike Caliburn.Micro's window
            // conductor, which can cancel the close.
            IDeactivate deactivate = rootModel as IDeactivate;
            if (deactivate != null)
                window.Closed += (s, e) => deactivate.DeactivateAsync(true);
            return window;
        }
    }

    /// <summary>Finds a view model's view by name and binds its named elements to the model's members.</summary>
    public static class ViewLocator
    {
        public static UIElement LocateAndBind(object model)
        {
            string viewName = model.GetType().FullName.Replace("ViewModel", "View");
            Type viewType = AssemblySource.Instance.Concat(new[] { model.GetType().Assembly })
                .Select(a => a.GetType(viewName)).FirstOrDefault(t => t != null);
            UIElement view = viewType == null ? new TextBlock { Text = "Cannot find view for " + model.GetType() } : (UIElement)Activator.CreateInstance(viewType);
            FrameworkElement element = view as FrameworkElement;
            if (element != null)
            {
                element.DataContext = model;
                BindNamedElements(element, model);
            }
            IViewAware aware = model as IViewAware;
            if (aware != null)
                aware.AttachView(view, null);
            return view;
        }

        private static void BindNamedElements(FrameworkElement view, object model)
        {
            Type type = model.GetType();
            // a model that reports its own errors gets them asked on each convention binding
            bool validates = model is System.ComponentModel.IDataErrorInfo;
            foreach (FrameworkElement element in Named(view))
            {
                string name = element.Name;
                MethodInfo method = type.GetMethod(name, Type.EmptyTypes);
                PropertyInfo property = type.GetProperty(name);
                PropertyInfo guard = type.GetProperty("Can" + name);
                if (element is ButtonBase && method != null)
                {
                    ((ButtonBase)element).Click += (s, e) => Message.Invoke(model, method, element);
                    if (guard != null && BindingOperations.GetBinding(element, UIElement.IsEnabledProperty) == null)
                        element.SetBinding(UIElement.IsEnabledProperty, guard.Name);
                }
                else if (property == null)
                    continue;
                else if (element is ContentControl && !(element is ButtonBase))
                {
                    ContentControl host = (ContentControl)element;
                    Action show = () => { object sub = property.GetValue(model, null); host.Content = sub == null ? null : LocateAndBind(sub); };
                    show();
                    System.ComponentModel.INotifyPropertyChanged notify = model as System.ComponentModel.INotifyPropertyChanged;
                    if (notify != null)
                        notify.PropertyChanged += (s, e) => { if (e.PropertyName == name || string.IsNullOrEmpty(e.PropertyName)) show(); };
                }
                else if (element is ToggleButton && BindingOperations.GetBinding(element, ToggleButton.IsCheckedProperty) == null)
                    element.SetBinding(ToggleButton.IsCheckedProperty, new Binding(name) { Mode = property.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay, ValidatesOnDataErrors = validates });
                else if (element is ItemsControl && BindingOperations.GetBinding(element, ItemsControl.ItemsSourceProperty) == null)
                {
                    element.SetBinding(ItemsControl.ItemsSourceProperty, name);
                    // Files -> ActiveFile, SelectedFile or CurrentFile; Categories -> ...Category
                    string singular = name.EndsWith("ies", StringComparison.Ordinal) ? name.Substring(0, name.Length - 3) + "y" : name.TrimEnd('s');
                    string selection = new[] { "Active", "Selected", "Current" }.Select(p => p + singular).FirstOrDefault(n => type.GetProperty(n) != null);
                    if (element is Selector && selection != null && BindingOperations.GetBinding(element, Selector.SelectedItemProperty) == null)
                        element.SetBinding(Selector.SelectedItemProperty, new Binding(selection) { Mode = BindingMode.TwoWay, ValidatesOnDataErrors = validates });
                }
                else if (element is TextBox && BindingOperations.GetBinding(element, TextBox.TextProperty) == null)
                    element.SetBinding(TextBox.TextProperty, new Binding(name) { Mode = property.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, ValidatesOnDataErrors = validates });
                else if (element is TextBlock && BindingOperations.GetBinding(element, TextBlock.TextProperty) == null)
                    element.SetBinding(TextBlock.TextProperty, name);
            }
        }

        private static IEnumerable<FrameworkElement> Named(DependencyObject root)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                FrameworkElement element = child as FrameworkElement;
                if (element == null)
                    continue;
                if (!string.IsNullOrEmpty(element.Name))
                    yield return element;
                if (element is ContentControl && ((ContentControl)element).Content is FrameworkElement && !string.IsNullOrEmpty(element.Name) && !(element is ButtonBase))
                    continue;
                foreach (FrameworkElement inner in Named(element))
                    yield return inner;
            }
        }
    }

    /// <summary>cal:Message.Attach="[Event Loaded] = [Action OnLoad]" or "Method": calls the DataContext's method.</summary>
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        public static void SetAttach(DependencyObject d, string value) { d.SetValue(AttachProperty, value); }

        public static string GetAttach(DependencyObject d) { return (string)d.GetValue(AttachProperty); }

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string text = ((string)e.NewValue ?? "").Trim();
            // Every element but a button defaults to Loaded here; Caliburn.Micro picks a default
            // event per control type.
            string eventName = d is ButtonBase ? "Click" : "Loaded", action = text;
            // Only one message without parameters is read here; Caliburn.Micro also parses several
            // messages split by ';' and parameters in parentheses.
            if (text.StartsWith("[Event", StringComparison.Ordinal))
            {
                string[] parts = text.Split(new[] { '[', ']', '=' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
                eventName = parts[0].Substring("Event".Length).Trim();
                action = parts[1].Substring("Action".Length).Trim();
            }
            EventInfo info = d.GetType().GetEvent(eventName);
            if (info == null)
                return;
            RoutedEventHandler handler = (s, a) =>
            {
                object model = ((FrameworkElement)d).DataContext;
                // Only the element's own DataContext is searched here; Caliburn.Micro also looks
                // further up the tree for a target.
                MethodInfo method = model == null ? null : model.GetType().GetMethod(action, Type.EmptyTypes);
                if (method != null)
                    Invoke(model, method, d);
            };
            info.AddEventHandler(d, Delegate.CreateDelegate(info.EventHandlerType, handler.Target, handler.Method));
        }

        /// <summary>Calls an action; an IResult or IEnumerable&lt;IResult&gt; that it returns is run as a coroutine.</summary>
        internal static void Invoke(object model, MethodInfo method, DependencyObject source)
        {
            object returnValue = method.Invoke(model, null);
            if (returnValue is IResult)
                returnValue = new[] { (IResult)returnValue };
            IEnumerable<IResult> coroutine = returnValue as IEnumerable<IResult>;
            if (coroutine != null)
                Coroutine.BeginExecute(coroutine.GetEnumerator(), new CoroutineExecutionContext { Source = source, Target = model });
        }
    }

    /// <summary>The synchronous Publish of Caliburn.Micro 1.x.</summary>
    public static class PublishExtensions
    {
        public static void Publish(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.PublishOnCurrentThreadAsync(message).Wait();
        }
    }

    /// <summary>Runs on the dispatcher of the thread that shows the windows and closes a closed screen's window.</summary>
    public class WpfPlatformProvider : IPlatformProvider
    {
        private readonly DefaultPlatformProvider _default = new DefaultPlatformProvider();
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Fixed to false here; Caliburn.Micro's provider detects the designer.
        /// </summary>
        public bool InDesignMode { get { return false; } }
        public bool PropertyChangeNotificationsOnUIThread { get { return true; } }
        public void BeginOnUIThread(Action action) { _dispatcher.BeginInvoke(action); }
        public Task OnUIThreadAsync(Func<Task> action) { return _dispatcher.Invoke(action); }
        public void OnUIThread(Action action) { _dispatcher.Invoke(action); }
        /// <summary>
        /// The view is returned unchanged here; Caliburn.Micro unwraps views it generated itself.
        /// </summary>
        public object GetFirstNonGeneratedView(object view) { return view; }
        public void ExecuteOnFirstLoad(object view, Action<object> handler) { _default.ExecuteOnFirstLoad(view, handler); }
        public void ExecuteOnLayoutUpdated(object view, Action<object> handler) { _default.ExecuteOnLayoutUpdated(view, handler); }

        public Func<System.Threading.CancellationToken, Task> GetViewCloseAction(object viewAware, ICollection<object> views, bool? dialogResult)
        {
            return token =>
            {
                foreach (object view in views)
                {
                    Window window = view as Window ?? Window.GetWindow(view as DependencyObject);
                    if (window == null)
                        continue;
                    if (dialogResult != null && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                        window.DialogResult = dialogResult;
                    window.Close();
                    break;
                }
                return Task.FromResult(true);
            };
        }
    }
}

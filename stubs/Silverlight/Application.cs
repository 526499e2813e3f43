// Stand-in for the Silverlight runtime (System.Windows): the application, its dispatcher, the
// element tree and the XAML loader, with only what ZalvoBex and its XAML use.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());

        internal void OnExit() => Exit?.Invoke(this, EventArgs.Empty);

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        /// <summary>
        /// Builds the tree of the embedded XAML on the component: elements become the controls, x:Name,
        /// Text, Content and GroupName set their properties, and an event attribute hooks the
        /// component's handler of that name. Property elements and layout attributes are ignored.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Build(XElement.Load(Open(resourceLocator)), component, component);
        }

        static void Build(XElement element, object target, object component)
        {
            foreach (var attribute in element.Attributes())
            {
                var name = attribute.Name.LocalName;
                if (target.GetType().GetEvent(name) is EventInfo e)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, attribute.Value));
                else if (target.GetType().GetProperty(name) is PropertyInfo p && p.PropertyType.IsAssignableFrom(typeof(string)))
                    p.SetValue(target, attribute.Value);
            }
            foreach (var child in element.Elements().Where(c => !c.Name.LocalName.Contains('.')))
            {
                var type = typeof(Application).Assembly.GetType("System.Windows.Controls." + child.Name.LocalName);
                var item = (FrameworkElement)Activator.CreateInstance(type);
                item.Parent = (FrameworkElement)target;
                item.Parent.Kids.Add(item);
                Build(child, item, component);
            }
        }

        /// <summary>
        /// "/Assembly;component/Path" names the resource Path embedded in Assembly; null when there is none.
        /// </summary>
        internal static Stream Open(Uri uri)
        {
            var parts = uri.OriginalString.TrimStart('/').Split(";component/");
            return Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class Dispatcher
    {
        readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// Queues the work; it runs after the current UI event returns.
        /// </summary>
        public void BeginInvoke(Action a) => queue.Enqueue(a);

        internal void Run()
        {
            while (queue.Count > 0)
                queue.Dequeue()();
        }
    }

    public class StartupEventArgs : EventArgs { }

    public class RoutedEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception e) => ExceptionObject = e;

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class UIElement { }

    public class FrameworkElement : UIElement
    {
        internal readonly List<FrameworkElement> Kids = new List<FrameworkElement>();

        public string Name { get; set; }

        public FrameworkElement Parent { get; internal set; }

        public event EventHandler<RoutedEventArgs> Loaded;

        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());

        /// <summary>
        /// The element of that x:Name in this element's tree, or null.
        /// </summary>
        public object FindName(string name) => Tree().FirstOrDefault(e => e.Name == name);

        internal IEnumerable<FrameworkElement> Tree() => Kids.SelectMany(k => k.Tree()).Prepend(this);
    }
}

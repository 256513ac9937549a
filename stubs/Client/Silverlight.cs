// Plain stand-in for the Silverlight runtime: the application's lifecycle, the dispatcher, the XAML
// reader, the page elements that the XAML uses, and HtmlPage. Nothing is drawn: each element writes
// itself as text, which the plug-in stand-in (stubs/Plugin) prints.
namespace System.Windows
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Threading;
    using System.Xml.Linq;

    public class Application
    {
        public Application()
        {
            Application.Current = this;
            this.Host = new SilverlightHost();
            this.ApplicationLifetimeObjects = new List<object>();
        }

        public event StartupEventHandler Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static Application Current { get; private set; }

        public FrameworkElement RootVisual { get; set; }

        public SilverlightHost Host { get; private set; }

        public IList ApplicationLifetimeObjects { get; private set; }

        // For the host: starts each lifetime service, then raises Startup.
        public void Start()
        {
            foreach (IApplicationService service in this.ApplicationLifetimeObjects.OfType<IApplicationService>())
            {
                service.StartService();
            }
            if (this.Startup != null)
            {
                this.Startup(this, new StartupEventArgs());
            }
        }

        // For the host: raises Exit, then stops each lifetime service.
        public void Stop()
        {
            if (this.Exit != null)
            {
                this.Exit(this, EventArgs.Empty);
            }
            foreach (IApplicationService service in this.ApplicationLifetimeObjects.OfType<IApplicationService>())
            {
                service.StopService();
            }
        }

        internal bool HandleException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
            if (this.UnhandledException != null)
            {
                this.UnhandledException(this, args);
            }
            return args.Handled;
        }

        // Builds the XAML that the Uri (/Assembly;component/File.xaml) names, from the component's
        // assembly resources, onto the component.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            // The assembly named in the Uri is ignored here, and the resource is sought in the
            // component's own assembly; Silverlight loads from the assembly that the Uri names.
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.IndexOf(";component/") + 11)))
            {
                new ComponentLoader(component).Load(XDocument.Load(stream).Root);
            }
        }
    }

    // Builds a XAML file onto its component, with only what the program's XAML uses.
    internal sealed class ComponentLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string GridLibrary = "http://schemas.telerik.com/2008/xaml/presentation";
        private static readonly XName XamlName = XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml");

        private readonly object component;
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();
        private readonly List<Action> bindings = new List<Action>();

        internal ComponentLoader(object component)
        {
            this.component = component;
        }

        internal void Load(XElement root)
        {
            this.Build(this.component, root, new List<object> { this.component });
            if (this.component is FrameworkElement)
            {
                ((FrameworkElement)this.component).Names = this.names;
            }
            // Bindings wait until the whole file is built, so that each finds its DataContext.
            foreach (Action binding in this.bindings)
            {
                binding();
            }
        }

        // path holds target and its ancestors, nearest first: a binding reads the nearest DataContext.
        private void Build(object target, XElement element, List<object> path)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                EventInfo handled = type.GetEvent(attribute.Name.LocalName);
                if (attribute.Name == XamlName)
                {
                    this.names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace != XNamespace.None)
                {
                    continue;
                }
                else if (handled != null)
                {
                    MethodInfo handler = this.component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, this.component, handler));
                }
                else if (attribute.Value.StartsWith("{Binding "))
                {
                    PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                    string member = attribute.Value.Substring(9).TrimEnd('}').Trim();
                    this.bindings.Add(() => Bind(target, property, path, member));
                }
                else
                {
                    PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                    // An attribute with no matching property fails here with a
                    // NullReferenceException, where Silverlight's XAML parser raises a
                    // XamlParseException.
                    property.SetValue(target, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value));
                }
            }
            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot >= 0)
                {
                    PropertyInfo property = type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                    foreach (XElement item in child.Elements())
                    {
                        Put(target, property, this.Create(item, path));
                    }
                }
                else
                {
                    Put(target, type.GetProperty("Children") ?? type.GetProperty("Content"), this.Create(child, path));
                }
            }
        }

        private object Create(XElement element, List<object> path)
        {
            string space = element.Name.NamespaceName;
            string[] clrNamespaces = space == Presentation ? new[] { "System.Windows", "System.Windows.Controls" }
                : space == GridLibrary ? new[] { "Telerik.Windows.Controls", "Telerik.Windows.Controls.GridView" }
                : new[] { space.Substring("clr-namespace:".Length) };
            Assembly[] assemblies = { typeof(ComponentLoader).Assembly, this.component.GetType().Assembly };
            Type type = clrNamespaces.SelectMany(n => assemblies.Select(a => a.GetType(n + "." + element.Name.LocalName))).First(t => t != null);
            object created = Activator.CreateInstance(type);
            this.Build(created, element, new[] { created }.Concat(path).ToList());
            return created;
        }

        private static void Put(object target, PropertyInfo property, object value)
        {
            IList collection = property.GetValue(target) as IList;
            if (collection != null)
            {
                collection.Add(value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }

        private static void Bind(object target, PropertyInfo property, List<object> path, string member)
        {
            object source = path.OfType<FrameworkElement>().Select(e => e.DataContext).FirstOrDefault(c => c != null);
            if (source != null)
            {
                // The value is copied once, when loading ends. A Silverlight binding would also
                // follow later changes of the DataContext, and of the property through
                // INotifyPropertyChanged.
                property.SetValue(target, source.GetType().GetProperty(member).GetValue(source));
            }
        }
    }

    public sealed class SilverlightHost
    {
        public Uri Source { get; set; }
    }

    public interface IApplicationService
    {
        /// <summary>
        /// Both methods take no argument here, whereas Silverlight passes an
        /// ApplicationServiceContext to StartService.
        /// </summary>
        void StartService();

        void StopService();
    }

    public sealed class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public sealed class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            this.ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; private set; }

        public bool Handled { get; set; }
    }

    public sealed class Deployment
    {
        private static readonly Deployment current = new Deployment();

        private Deployment()
        {
            this.Dispatcher = new Dispatcher();
        }

        public static Deployment Current
        {
            get
            {
                return Deployment.current;
            }
        }

        public Dispatcher Dispatcher { get; private set; }
    }

    public class FrameworkElement
    {
        internal Dictionary<string, object> Names { get; set; }

        /// <summary>
        /// This is a plain value here: elements do not inherit it from their parent as they do in
        /// Silverlight. Only the loader's bindings search the ancestors for it.
        /// </summary>
        public object DataContext { get; set; }

        public object FindName(string name)
        {
            object found;
            return this.Names != null && this.Names.TryGetValue(name, out found) ? found : null;
        }
    }
}

namespace System.Windows.Threading
{
    using System;
    using System.Collections.Generic;

    public sealed class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// This returns nothing, unlike Silverlight's BeginInvoke, which returns a
        /// DispatcherOperation. Queued work runs only when the host calls Run, not on its own.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            this.queue.Enqueue(action);
        }

        // For the host: runs the queued work, and what it queues, until none is left. An exception from
        // the work goes to Application.UnhandledException and, unless a handler handled it, leaves here.
        public void Run()
        {
            while (this.queue.Count > 0)
            {
                try
                {
                    this.queue.Dequeue()();
                }
                catch (Exception exception)
                {
                    if (Application.Current == null || !Application.Current.HandleException(exception))
                    {
                        throw;
                    }
                }
            }
        }
    }
}

namespace System.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class UserControl : FrameworkElement
    {
        public FrameworkElement Content { get; set; }

        public override string ToString()
        {
            return this.Content == null ? string.Empty : this.Content.ToString();
        }
    }

    public class Grid : FrameworkElement
    {
        public Grid()
        {
            this.Children = new List<FrameworkElement>();
        }

        public List<FrameworkElement> Children { get; private set; }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, this.Children.Select(c => c.ToString()));
        }
    }
}

namespace System.Windows.Data
{
    public class Binding
    {
        public Binding(string path)
        {
            this.Path = path;
        }

        public string Path { get; private set; }
    }
}

namespace System.Windows.Browser
{
    using System;

    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get
            {
                return HtmlPage.window;
            }
        }
    }

    public sealed class HtmlWindow
    {
        // The stand-in's browser is standard error, where the script is written.
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            // This is always null here, where a browser returns the script's result.
            return null;
        }
    }
}

namespace System.Windows.Ink
{
    // Keeps the namespace that App.xaml.cs imports.
    internal static class ImportedNamespace
    {
    }
}

namespace System.Windows.Media.Animation
{
    // Keeps the namespace that App.xaml.cs imports.
    internal static class ImportedNamespace
    {
    }
}

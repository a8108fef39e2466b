// Stand-in for the Silverlight 2 runtime's System.Windows: only the members that WhichFlag and its views use.
// Views are loaded from the application's embedded .xaml with the Portable.Xaml package.
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Threading;
using Portable.Xaml;
using Portable.Xaml.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Media")]

namespace System.Windows
{
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        private static readonly XamlSchemaContext schemaContext = new XamlSchemaContext(new[] { typeof(Application).Assembly });

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Silverlight resolves the assembly named before ';component/'. This stub ignores that
        /// name: it reads the view from the component's own assembly, as a manifest resource named
        /// by the rest of the path.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            string resource = path.Substring(path.IndexOf(";component/") + ";component/".Length);
            XamlObjectWriterSettings settings = new XamlObjectWriterSettings();
            settings.RootObjectInstance = component;
            settings.ExternalNameScope = component as INameScope;
            settings.RegisterNamesOnExternalNamescope = true;
            using (XamlXmlReader reader = new XamlXmlReader(component.GetType().Assembly.GetManifestResourceStream(resource), schemaContext))
            {
                XamlServices.Transform(reader, new XamlObjectWriter(schemaContext, settings));
            }
        }

        internal void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        internal bool OnUnhandledException(Exception ex)
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex, false);
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }
}

namespace System.Windows.Threading
{
    // The queue that the plug-in runs between frames; it is also the frame thread's SynchronizationContext.
    public class Dispatcher : SynchronizationContext
    {
        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        /// <summary>
        /// Unlike Silverlight's BeginInvoke, which returns a DispatcherOperation, this returns
        /// nothing, and the action waits in the queue until the plug-in's next Frame runs it.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            queue.Enqueue(a);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Enqueue(() => d(state));
        }

        internal bool TryDequeue(out Action a)
        {
            return queue.TryDequeue(out a);
        }
    }
}

// The game's files import these namespaces and use nothing in them.
namespace System.Windows.Ink
{
    internal static class NamespaceHolder
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal static class NamespaceHolder
    {
    }
}

namespace System.Windows.Documents
{
    internal static class NamespaceHolder
    {
    }
}

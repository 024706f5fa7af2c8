// Stand-in for Silverlight's System.Windows.Application, which the browser plug-in runs: the members that the
// project calls, its resources and a XAML loader that creates the named controls and hooks their events (nothing
// is drawn). The host program (Host.cs) raises its events.
namespace System.Windows
{
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Interop;
    using System.Windows.Resources;
    using System.Xml.Linq;

    public class Application
    {
        public Application()
        {
            Current = this;
            this.Host = new SilverlightHost();
        }

        public event StartupEventHandler Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; private set; }

        /// <summary>
        /// Resolves "/AssemblyName;component/path" to the resource named path in that loaded assembly; null when
        /// there is none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0]);
            Stream stream = assembly == null || parts.Length < 2 ? null : assembly.GetManifestResourceStream(parts[1]);
            return stream == null ? null : new StreamResourceInfo(stream);
        }

        /// <summary>
        /// Creates the XAML's elements that this stand-in has a control for, registers their names on the
        /// component and hooks their event attributes to the component's methods. Layout is ignored.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XElement root = XElement.Load(GetResourceStream(resourceLocator).Stream);
            foreach (XElement element in root.Descendants())
            {
                Type type = typeof(UIElement).Assembly.GetType("System.Windows.Controls." + element.Name.LocalName);
                if (type == null)
                {
                    continue;
                }

                object control = Activator.CreateInstance(type);
                foreach (XAttribute attribute in element.Attributes())
                {
                    EventInfo info = type.GetEvent(attribute.Name.LocalName);
                    if (attribute.Name.LocalName == "Name" && component is FrameworkElement)
                    {
                        ((FrameworkElement)component).Names[attribute.Value] = control;
                    }
                    else if (info != null)
                    {
                        info.AddEventHandler(control, Delegate.CreateDelegate(info.EventHandlerType, component, attribute.Value));
                    }
                }
            }
        }

        internal void OnStartup()
        {
            if (this.Startup != null)
            {
                this.Startup(this, new StartupEventArgs());
            }
        }

        internal void OnExit()
        {
            if (this.Exit != null)
            {
                this.Exit(this, EventArgs.Empty);
            }
        }

        internal bool OnUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
            if (this.UnhandledException != null)
            {
                this.UnhandledException(this, args);
            }

            return args.Handled;
        }
    }
}

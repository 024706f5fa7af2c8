// Stand-ins for the Silverlight runtime's System.Windows types that the project calls, and for its Interop,
// Resources, Threading, Browser, Ink and Media.Animation namespaces. Nothing is drawn; the browser page is
// standard error.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Windows.Threading;

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            this.ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; private set; }

        public bool Handled { get; set; }
    }

    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public object FindName(string name)
        {
            object element;
            return this.Names.TryGetValue(name, out element) ? element : null;
        }
    }

    public static class MessageBox
    {
        /// <summary>
        /// Silverlight shows a modal message box and returns a MessageBoxResult; this stub only
        /// writes the text to standard output and returns nothing.
        /// </summary>
        public static void Show(string messageText)
        {
            Console.WriteLine(messageText);
        }
    }

    public class Deployment
    {
        private static readonly Deployment current = new Deployment();

        private readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return this.dispatcher; }
        }
    }
}

namespace System.Windows.Threading
{
    using System.Collections.Generic;

    /// <summary>
    /// The UI thread's queue: the host runs what is queued after each command.
    /// </summary>
    public class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            this.queue.Enqueue(a);
        }

        internal Action Dequeue()
        {
            return this.queue.Count == 0 ? null : this.queue.Dequeue();
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Uri Source { get; internal set; }
    }
}

namespace System.Windows.Resources
{
    using System.IO;

    public class StreamResourceInfo
    {
        internal StreamResourceInfo(Stream stream)
        {
            this.Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return window; }
        }
    }

    public class HtmlWindow
    {
        /// <summary>
        /// The page's script: written to standard error.
        /// </summary>
        public void Eval(string code)
        {
            // Silverlight runs the code as script in the page and returns its result; this stub
            // runs nothing and returns nothing.
            Console.Error.WriteLine(code);
        }
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
    }
}

// The host program: plays the Silverlight plug-in's part for an application assembly, driven by typed commands
// on standard input (type NAME TEXT, click NAME, show [NAME]).
namespace Silverlight
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;

    public static class Host
    {
        /// <summary>
        /// Arguments: the application's assembly and the address of its package.
        /// </summary>
        public static int Main(string[] args)
        {
            Assembly assembly = Assembly.LoadFrom(args[0]);
            Application application = (Application)Activator.CreateInstance(assembly.GetTypes().First(t => t.IsSubclassOf(typeof(Application))));
            application.Host.Source = new Uri(args[1]);
            if (!Run(application, application.OnStartup))
            {
                return 1;
            }

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, 3);
                if (!Run(application, () => Execute(application, words)))
                {
                    return 1;
                }
            }

            return Run(application, application.OnExit) ? 0 : 1;
        }

        private static void Execute(Application application, string[] words)
        {
            switch (words[0])
            {
                case "type":
                    Find<TextBox>(application, words[1]).Text = words.Length > 2 ? words[2] : string.Empty;
                    break;
                case "click":
                    Find<Button>(application, words[1]).OnClick();
                    break;
                case "show":
                    Console.WriteLine((words.Length > 1 ? Find<TextBox>(application, words[1]) : (TextBox)application.RootVisual).Text);
                    break;
                default:
                    throw new ArgumentException("Unknown command: " + string.Join(" ", words));
            }
        }

        private static T Find<T>(Application application, string name) where T : class
        {
            T element = ((FrameworkElement)application.RootVisual).FindName(name) as T;
            if (element == null)
            {
                throw new ArgumentException("No " + typeof(T).Name + " named " + name);
            }

            return element;
        }

        /// <summary>
        /// Runs the action, then what it queued on the dispatcher, as on Silverlight's UI thread: an exception goes
        /// to Application.UnhandledException and, when that leaves it unhandled, ends the host (false).
        /// </summary>
        private static bool Run(Application application, Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (!application.OnUnhandledException(exception))
                {
                    Console.Error.WriteLine(exception);
                    return false;
                }
            }

            Action queued = Deployment.Current.Dispatcher.Dequeue();
            return queued == null || Run(application, queued);
        }
    }
}

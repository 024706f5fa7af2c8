// Stand-ins for the Silverlight controls that the project uses. The save dialog asks on standard input.
namespace System.Windows.Controls
{
    using System.IO;

    public class UserControl : FrameworkElement
    {
    }

    public class TextBox : FrameworkElement
    {
        private string text = string.Empty;

        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
    }

    public class Button : FrameworkElement
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            if (this.Click != null)
            {
                this.Click(this, new RoutedEventArgs());
            }
        }
    }

    public class SaveFileDialog
    {
        private string fileName;

        public string Filter { get; set; }

        /// <summary>
        /// Prints the filter and reads a path from standard input; an empty line cancels.
        /// </summary>
        public bool? ShowDialog()
        {
            Console.WriteLine("Save as (" + this.Filter + "):");
            this.fileName = Console.ReadLine();
            return !string.IsNullOrEmpty(this.fileName);
        }

        public Stream OpenFile()
        {
            return File.Create(this.fileName);
        }
    }
}

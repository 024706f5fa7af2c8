// An example application that hosts TestControl; its licence, when there is one, is license.lic beside
// Shop.csproj.
namespace Shop
{
    using System.Windows;
    using Vendor.TestControl;

    public class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new TestControl();
        }
    }
}

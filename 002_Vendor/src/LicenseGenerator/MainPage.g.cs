using System;
using System.Windows;
using System.Windows.Controls;

namespace Vendor.LicenseGenerator
{
    public partial class MainPage
    {
        internal TextBox txtOutput;
        internal TextBox txtAssemblyName;
        internal TextBox txtAuthorisedApp;

        // Generated from MainPage.xaml by the Silverlight build
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/LicenseGenerator;component/MainPage.xaml", UriKind.Relative));
            txtOutput = (TextBox)FindName("txtOutput");
            txtAssemblyName = (TextBox)FindName("txtAssemblyName");
            txtAuthorisedApp = (TextBox)FindName("txtAuthorisedApp");
        }
    }
}

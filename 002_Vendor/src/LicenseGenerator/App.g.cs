using System;
using System.Windows;

namespace Vendor.LicenseGenerator
{
    public partial class App
    {
        // Generated from App.xaml by the Silverlight build
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/LicenseGenerator;component/App.xaml", UriKind.Relative));
        }
    }
}

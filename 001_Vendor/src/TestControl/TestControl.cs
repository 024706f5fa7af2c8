/*
 * A text box whose text shows whether a license file embedded in the hosting application is
 * accepted. ValidateLicenseFile loads license.lic from the application's assembly and parses it.
 * It then requires the license to name this control's assembly and the address the host was loaded
 * from.
 */
namespace Vendor.TestControl
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;
    using Vendor.Common;

    public class TestControl : TextBox
    {
        public TestControl()
            : base()
        {
            if (!ValidateLicenseFile())
            {
                this.Text = "Trial Version!";
            }
            else
            {
                this.Text = "Registered Version!";
            }
        }

        private static bool ValidateLicenseFile()
        {
            AssemblyName name = new AssemblyName((Application.Current.GetType().Assembly.FullName));

            // For an application assembly named MyApp, this builds "/MyApp;component/license.lic",
            // which points to a resource compiled into that assembly.
            Uri fp = new Uri("/" + name.Name + ";component/license.lic", UriKind.Relative);
            StreamResourceInfo rp = Application.GetResourceStream(fp);
            if (rp == null)
            {
                return false;
            }

            string xmlLicense = new StreamReader(rp.Stream).ReadToEnd();

            License license = License.FromXmlString(xmlLicense);
            if (license == null || !license.IsValid())
            {
                return false;
            }

            // The comparison uses full names, so version, culture and public key token must also
            // match.
            if (Assembly.GetExecutingAssembly().FullName != license.AssemblyName)
            {
                return false;
            }

            // The license is bound to the exact absolute URI the application was loaded from.
            if (Application.Current.Host.Source.AbsoluteUri != license.AuthorisedApp)
            {
                return false;
            }

            return true;
        }
    }
}

/*
 * Hosts TestControl in two ways and expects the trial text both times: once in the Shop example,
 * which has no licence, and once in this test assembly, which embeds a forged licence.
 */
namespace Security.Tests
{
    using System;
    using System.IO;
    using System.Windows;
    using Vendor.TestControl;
    using Xunit;

    public class TestControlTests
    {
        [Fact]
        public void TestControlShowsTrialWithoutALicenceAndWithAForgedOne()
        {
            Hosted withoutLicence = new Hosted(Path.Combine(AppContext.BaseDirectory, "Shop.dll"), "http://localhost/ClientBin/Shop.xap", "show\n");
            // The host creates the first Application subclass it finds in the loaded assembly,
            // which here is ForgedLicenceApp.
            Hosted forged = new Hosted(typeof(ForgedLicenceApp).Assembly.Location, "http://localhost/ClientBin/Security.Tests.xap", "show\n");

            // "show" with no name casts the root visual to TextBox and prints its Text and a
            // newline.
            Assert.Equal("Trial Version!" + Environment.NewLine, withoutLicence.Output);
            Assert.Equal("Trial Version!" + Environment.NewLine, forged.Output);
        }

        /// <summary>
        /// Hosts TestControl in this assembly, which embeds license.lic: a licence for it whose signature doesn't check.
        /// </summary>
        public class ForgedLicenceApp : Application
        {
            public ForgedLicenceApp()
            {
                this.Startup += this.Application_Startup;
            }

            private void Application_Startup(object sender, StartupEventArgs e)
            {
                this.RootVisual = new TestControl();
            }
        }
    }
}

/*
 * Checks that License.FromXmlString returns null for empty text, for the embedded forged licence,
 * and for that licence with its AuthorisedApp tags renamed or its signature damaged.
 */
namespace Security.Tests
{
    using System.IO;
    using Vendor.Common;
    using Xunit;

    public class LicenseTests
    {
        [Fact]
        public void FromXmlStringRefusesEveryBrokenOrUnsignedLicence()
        {
            string forged = new StreamReader(typeof(LicenseTests).Assembly.GetManifestResourceStream("license.lic")).ReadToEnd();

            Assert.Null(License.FromXmlString(string.Empty));
            Assert.Null(License.FromXmlString(forged.Replace("AuthorisedApp>", "Address>")));
            Assert.Null(License.FromXmlString(forged.Replace("<Signature>", "<Signature>*")));
            Assert.Null(License.FromXmlString(forged));
        }
    }
}

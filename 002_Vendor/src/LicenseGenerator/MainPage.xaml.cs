/*
 * Builds signed license text from two text boxes and lets the user save it to a .lic file. The
 * constructor loads an RSA private key from an embedded resource. Generate makes a fresh GUID as
 * the id, signs the UTF-8 bytes of id + assembly name + authorised app with SHA-1, and serializes
 * the result through License.ToXmlString. Save writes whatever the output box holds.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using RSAManaged;
using Vendor.Common;

namespace Vendor.LicenseGenerator
{
    public partial class MainPage : UserControl
    {
        private RSAPrivateKey _privateKey = null;

        public MainPage()
        {
            InitializeComponent();
            // Embedded private key
            var privateKeyXmlString = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Vendor.LicenseGenerator.RSA.PrivateKey.xml")).ReadToEnd();
            // This key must pair with the public key in License, or ToXmlString will return an
            // empty string for every license.
            _privateKey = RSAPrivateKey.FromXmlString(privateKeyXmlString);
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from signing or serialization is shown in a message box rather
                // than propagated.
                var licenseXmlString = BuildLicenseXmlString(txtAssemblyName.Text, txtAuthorisedApp.Text);
                txtOutput.Text = licenseXmlString;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private string BuildLicenseXmlString(string assemblyName, string authorisedApp)
        {
            // A new GUID per call means two licenses for the same inputs get different ids and
            // therefore different signatures.
            var guid = Guid.NewGuid().ToString();
            // Extract the message bytes and sign them with the private key.
            var bytes = Encoding.UTF8.GetBytes(guid + assemblyName + authorisedApp);
            var shaM = new SHA1Managed();
            var signature = RSAManaged.RSAManaged.Sign(bytes, _privateKey, shaM);
            shaM.Clear();

            var license = new License { Id = guid, AssemblyName = assemblyName, AuthorisedApp = authorisedApp, Signature = signature };

            // Returns an empty string if the new signature fails License's own check, so an empty
            // output box points to mismatched keys.
            return License.ToXmlString(license);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var saveFileDialog = new SaveFileDialog {Filter = "License File|*.lic"};
                // ShowDialog returns a nullable bool, so cancel and null both skip the write.
                if (saveFileDialog.ShowDialog() == true)
                {
                    using (var writer = new StreamWriter(saveFileDialog.OpenFile()))
                    {
                        // Writes the current output text as-is, without regenerating or
                        // re-verifying it.
                        writer.Write(txtOutput.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}

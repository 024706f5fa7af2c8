/*
 * Holds a license record (id, assembly name, authorised app, signature) and checks it against an
 * RSA public key parsed once from a fixed XML string in the static constructor. IsValid joins the
 * three strings into UTF-8 bytes, hashes them with SHA-1 and verifies the stored signature.
 * FromXmlString reads the four elements in document order and returns a license only if it
 * verifies. ToXmlString writes the same element layout back, and only for a valid license.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using RSAManaged;

namespace Vendor.Common
{
    public class License
    {
        private static readonly String PublicKeyXmlString;
        private static readonly RSAPublicKey PublicKey;

        /// <summary>
        /// Runs once before the type is first used, so every IsValid call shares this key; if
        /// parsing throws here, the type fails to initialize.
        /// </summary>
        static License()
        {
            // RSA public key (modulus and exponent)
            PublicKeyXmlString = @"<RSAKeyValue><Modulus>wG5DRppiesQegis92ZyJOO3ADC6ANV470SPyOhuYBpDpwA/UX4gO3XQhEr2jx09ZLQWYvwVJdSg4JhoO46fw11nsQObzwd+wz/jEcjSF9MCfK+CVb3qMHH9TBgHh5dy7zbB+hUkuacm/nKY9bPfaoNj4sA2YnbiPl3+v80qy/gE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            PublicKey = null;
            PublicKey = RSAPublicKey.FromXmlString(PublicKeyXmlString);
        }
        internal License()
        {
        }

        internal string Id { get; set; }

        public string AssemblyName { get; internal set; }

        public string AuthorisedApp { get; internal set; }

        internal byte[] Signature { get; set; }

        /// <summary>
        /// The message is a plain concatenation with no separators, so the signer must join Id,
        /// AssemblyName and AuthorisedApp in exactly this order and encoding, as
        /// BuildLicenseXmlString does.
        /// </summary>
        public bool IsValid()
        {
            // Extract the message bytes
            var message = Encoding.UTF8.GetBytes(Id + AssemblyName + AuthorisedApp);
            var shaM = new SHA1Managed();
            // Verify the message
            var valid = RSAManaged.RSAManaged.Verify(message, PublicKey, shaM, Signature);
            // Releases the hash object's resources once verification is done.
            shaM.Clear();
            return valid;
        }

        public static License FromXmlString(string xmlString)
        {
            // Null or empty input returns null before any XML parsing.
            if (string.IsNullOrEmpty(xmlString))
                return null;
            try
            {
                using (var reader = XmlReader.Create(new StringReader(xmlString)))
                {
                    if (!reader.ReadToFollowing("License"))
                        return null;
                    // After ReadElementContentAsString the reader may already sit on the next
                    // element, so LocalName is checked first; calling ReadToFollowing there would
                    // skip that element and fail.
                    if (reader.LocalName != "Id" && !reader.ReadToFollowing("Id"))
                        return null;
                    var id = reader.ReadElementContentAsString();
                    if (reader.LocalName != "AssemblyName" && !reader.ReadToFollowing("AssemblyName"))
                        return null;
                    var name = reader.ReadElementContentAsString();
                    if (reader.LocalName != "AuthorisedApp" && !reader.ReadToFollowing("AuthorisedApp"))
                        return null;
                    var authApp = reader.ReadElementContentAsString();
                    if (reader.LocalName != "Signature" && !reader.ReadToFollowing("Signature"))
                        return null;
                    // Malformed Base64 throws a FormatException, which the catch below turns into
                    // null.
                    var sigBytes = Convert.FromBase64String(reader.ReadElementContentAsString());

                    var lic = new License { Id = id, AssemblyName = name, AuthorisedApp = authApp, Signature = sigBytes };

                    // A well-formed license whose signature does not verify is still rejected with
                    // null.
                    return lic.IsValid() ? lic : (License)null;

                }
            }
            catch
            {
                // Any failure, such as malformed XML, a missing element or bad Base64, becomes
                // null, so callers only need to test for null.
                return null;
            }
        }

        public static string ToXmlString(License license)
        {
            var licenseStringBuilder = new StringBuilder();
            // An unverified license yields an empty string rather than an exception; a null
            // license throws here.
            if (license.IsValid())
            {
                licenseStringBuilder.AppendLine("<License>");
                licenseStringBuilder.AppendLine("  <Id>" + license.Id + "</Id>");
                licenseStringBuilder.AppendLine("  <AssemblyName>" + license.AssemblyName + "</AssemblyName>");
                licenseStringBuilder.AppendLine("  <AuthorisedApp>" + license.AuthorisedApp + "</AuthorisedApp>");
                licenseStringBuilder.AppendLine("  <Signature>" + Convert.ToBase64String(license.Signature) + "</Signature>");
                licenseStringBuilder.AppendLine("</License>");
            }

            return licenseStringBuilder.ToString();
        }

    }
}

/*
 * Holds a signed license made of an id, an assembly name and an authorised application, and checks
 * it against an embedded RSA public key. FromXmlString reads the four elements from XML and
 * returns a license only when its signature verifies. ToXmlString writes the same layout back out,
 * but only for a license that verifies. IsValid computes a SHA-1 hash over the UTF-8 text of the
 * three fields joined together and checks the stored signature against it, so changing any field
 * after signing makes it fail.
 */
namespace Vendor.Common
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using RSAManaged;

    public class License
    {
        #region Static stuff 

        private static readonly string PublicKeyXmlString =
@"<RSAKeyValue><Modulus>wG5DRppiesQegis92ZyJOO3ADC6ANV470SPyOhuYBpDpwA/UX4gO3XQhEr2jx09ZLQWYvwVJdSg4J" +
@"hoO46fw11nsQObzwd+wz/jEcjSF9MCfK+CVb3qMHH9TBgHh5dy7zbB+hUkuacm/nKY9bPfaoNj4sA2YnbiPl3+v80qy/gE=</Mod" +
@"ulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// The static constructor sets this once from the key XML above. Every IsValid call shares
        /// it.
        /// </summary>
        private static readonly RSAPublicKey PublicKey = null;

        static License()
        {
            PublicKey = RSAPublicKey.FromXmlString(PublicKeyXmlString);
        }

        #endregion

        #region Private fields 

        private byte[] signature;
        private string id;
        private string assemblyName;
        private string authorisedApp;

        #endregion

        /// <summary>
        /// Outside code can get instances only through FromXmlString, which hands back verified
        /// ones.
        /// </summary>
        internal License()
        {
        }

        #region Public properties

        internal string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string AssemblyName
        {
            get { return this.assemblyName; }
            internal set { this.assemblyName = value; }
        }

        public string AuthorisedApp
        {
            get { return this.authorisedApp; }
            internal set { this.authorisedApp = value; }
        }

        internal byte[] Signature
        {
            get { return this.signature; }
            set { this.signature = value; }
        }

        #endregion

        #region Public methods 

        public bool IsValid()
        {
            // The fields are joined with no separator, in the order Id, AssemblyName,
            // AuthorisedApp. Signing must use the same order and encoding. A null field adds
            // nothing to the string.
            byte[] signedBytes = Encoding.UTF8.GetBytes(this.Id + this.AssemblyName + this.AuthorisedApp);

            SHA1Managed hash = new SHA1Managed();
            bool result = global::RSAManaged.RSAManaged.Verify(signedBytes, PublicKey, hash, this.Signature);
            // Releases the hash object's state once verification is done.
            hash.Clear();
            return result;
        }

        public static License FromXmlString(string xmlString)
        {
            if (string.IsNullOrEmpty(xmlString))
            {
                return null;
            }

            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xmlString)))
                {
                    // The reader only moves forward, so the four elements must appear in this
                    // order. If ReadElementContentAsString already left the reader on the wanted
                    // element, the LocalName check accepts it; otherwise ReadToFollowing skips
                    // ahead to it. If any element is missing, the method returns null.
                    if (!reader.ReadToFollowing("License"))
                    {
                        return null;
                    }

                    if (reader.LocalName != "Id" && !reader.ReadToFollowing("Id"))
                    {
                        return null;
                    }
                    string id = reader.ReadElementContentAsString();

                    if (reader.LocalName != "AssemblyName" && !reader.ReadToFollowing("AssemblyName"))
                    {
                        return null;
                    }
                    string AssemblyName = reader.ReadElementContentAsString();

                    if (reader.LocalName != "AuthorisedApp" && !reader.ReadToFollowing("AuthorisedApp"))
                    {
                        return null;
                    }
                    string AuthorisedApp = reader.ReadElementContentAsString();

                    if (reader.LocalName != "Signature" && !reader.ReadToFollowing("Signature"))
                    {
                        return null;
                    }
                    // Malformed Base64 throws here, and the catch below turns that into null.
                    byte[] signature = Convert.FromBase64String(reader.ReadElementContentAsString());
                    
                    License license = new License();
                    license.Id = id;
                    license.AssemblyName = AssemblyName;
                    license.AuthorisedApp = AuthorisedApp;
                    license.Signature = signature;

                    // A license whose signature fails is discarded, just like one that failed to
                    // parse.
                    return license.IsValid() ? license : null;
                }
            }
            catch
            {
                // Any XML or decoding error is reported as null instead of being thrown.
                return null;
            }
        }

        public static string ToXmlString(License license)
        {
            StringBuilder sb = new StringBuilder();

            // A license that fails verification produces an empty string.
            if (license.IsValid())
            {
                sb.AppendLine("<License>");
                sb.AppendLine("  <Id>" + license.Id + "</Id>");
                sb.AppendLine("  <AssemblyName>" + license.AssemblyName + "</AssemblyName>");
                sb.AppendLine("  <AuthorisedApp>" + license.AuthorisedApp + "</AuthorisedApp>");
                sb.AppendLine("  <Signature>" + Convert.ToBase64String(license.Signature) + "</Signature>");
                sb.AppendLine("</License>");
            }

            return sb.ToString();
        }

        #endregion
    }
}

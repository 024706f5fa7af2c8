// Stand-in for the vendor's RSA library (RSAManaged), which no registry serves: the members that the
// licence code calls, handing the work to .NET's System.Security.Cryptography.RSA.
namespace RSAManaged
{
    using System.Security.Cryptography;

    public class RSAPublicKey
    {
        internal RSAParameters Parameters;

        public static RSAPublicKey FromXmlString(string xmlString)
        {
            return new RSAPublicKey { Parameters = RSAManaged.ReadXml(xmlString, false) };
        }
    }

    public class RSAPrivateKey
    {
        internal RSAParameters Parameters;

        public static RSAPrivateKey FromXmlString(string xmlString)
        {
            return new RSAPrivateKey { Parameters = RSAManaged.ReadXml(xmlString, true) };
        }
    }

    public class RSAManaged
    {
        /// <summary>
        /// Signs the hash of data (PKCS#1 v1.5).
        /// </summary>
        public static byte[] Sign(byte[] data, RSAPrivateKey key, HashAlgorithm hash)
        {
            using (RSA rsa = RSA.Create(key.Parameters))
            {
                return rsa.SignHash(hash.ComputeHash(data), NameOf(hash), RSASignaturePadding.Pkcs1);
            }
        }

        /// <summary>
        /// True only when signature is the PKCS#1 v1.5 signature of the hash of data under key.
        /// </summary>
        public static bool Verify(byte[] data, RSAPublicKey key, HashAlgorithm hash, byte[] signature)
        {
            using (RSA rsa = RSA.Create(key.Parameters))
            {
                return rsa.VerifyHash(hash.ComputeHash(data), signature, NameOf(hash), RSASignaturePadding.Pkcs1);
            }
        }

        internal static RSAParameters ReadXml(string xmlString, bool includePrivateParameters)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(xmlString);
                return rsa.ExportParameters(includePrivateParameters);
            }
        }

        // SHA1Managed, SHA256Managed and the like derive from the class named after their algorithm.
        private static HashAlgorithmName NameOf(HashAlgorithm hash)
        {
            return new HashAlgorithmName(hash.GetType().BaseType.Name);
        }
    }
}

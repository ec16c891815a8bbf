using System.Security.Cryptography.X509Certificates;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    public class CertificateLoader
    {
        /// <summary>
        /// The certificate file is opened with an empty password, and its key is marked exportable
        /// so it can be read back out of the certificate later.
        /// </summary>
        public static X509Certificate2 LoadFromP12(string filename)
        {
            return new X509Certificate2(filename, string.Empty, X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Same import as LoadFromP12 but from bytes in memory, also with an empty password and an
        /// exportable key.
        /// </summary>
        public static X509Certificate2 LoadFromByteArray(byte[] bytes)
        {
            return new X509Certificate2(bytes, string.Empty, X509KeyStorageFlags.Exportable);
        }   
    }
}

using System.Security.Cryptography.X509Certificates;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    public class CertificateLoader
    {
        /// <summary>
        /// Imports the file with an empty password and an exportable private key.
        /// </summary>
        public static X509Certificate2 LoadFromP12(string filename)
        {
            return new X509Certificate2(filename, "", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Same as LoadFromP12 but reads the certificate from bytes in memory.
        /// </summary>
        public static X509Certificate2 LoadFromByteArray(byte[] bytes)
        {
            return new X509Certificate2(bytes, "", X509KeyStorageFlags.Exportable);
        }
    }
}

/*
 * Declares the members an integration point exposes: a certificate and configuration stream,
 * initialization from an installation path, a response callback, an information-request callback
 * that returns a stream, and request sending.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    public interface IIntegrationPointDecoratorNotChangableInterface
    {
        X509Certificate2 Certificate { get; set; }
        void Initialize(string installationPath);
        Stream Configuration { get; set; }
        void SetResponseCallback(Action<Stream> callback);
        void SetInformationRequestCallback(Func<Stream, Stream> callback);
        void SendRequest(Stream requestXml);
    }
}

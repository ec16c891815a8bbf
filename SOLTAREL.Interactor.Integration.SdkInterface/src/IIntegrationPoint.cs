using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    /// <summary>
    /// Defines the methods that Patient Administration Systems (PASes) can call on the Interactor SDK.
    /// </summary>
    public interface IIntegrationPoint : IDisposable
    {
        /// <summary>
        /// The X509 certificate that the SDK implementation holds, exposed to the PAS.
        /// </summary>
        X509Certificate2 Certificate { get; set; }
        /// <summary>
        /// A Configuration, which is a root element holding Item key/value pairs.
        /// </summary>
        Configuration Configuration { get; set; }

        /// <summary>
        /// Registers the delegate provided by the PAS as the delegate that is called when a response is received from the server.
        /// </summary>
        /// <param name="callback">Delegate provided by the PAS.</param>
        void SetResponseCallback(Action<Stream> callback);

        /// <summary>
        /// Registers a delegate provided by the PAS that answers information requests.
        /// </summary>
        /// <param name="callback">Delegate provided by the PAS.</param>
        void SetInformationRequestCallback(Func<Stream, Stream> callback);

        /// <summary>
        /// Sends a request with the provided content.
        /// </summary>
        /// <param name="request">The request to be sent to the Interactor server.</param>
        void SendRequest(OrderManifest request);

        /// <summary>
        /// Verifies that the Interactor components are correctly installed.
        /// </summary>
        void ValidateInstallation();
    }
}

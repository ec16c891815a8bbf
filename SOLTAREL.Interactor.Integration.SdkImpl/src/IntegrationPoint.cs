using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Threading;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    /// <summary>
    ///     This object will handle all communication between sdk and wiscinteractor. 
    ///     - It will when initialized start the wiscinteractor.
    ///     - It will start communication server to wiscinteractor and the way back to SDK
    ///     - It handles requests and feedback from wiscinteractor to sdk
    ///     - It handles callbacks from EPR itself.
    /// </summary>
    public class IntegrationPoint : IDisposable, IIntegrationPointDecoratorNotChangableInterface
    {
        #region Private variables

        /// <summary>
        ///     This object is used for communication with the wiscinteractor to sdker
        /// </summary>
        private NamedPipesListener m_namedPipesListener = null;
        private NamedPipesSender m_namedPipesSender = null;
        private System.Action<Stream> m_responseCallbackHolder = null;
        private System.Func<Stream, Stream> m_informationRequestCallbackHolder = null;
        private string m_WiscRunnerPath = null;
        private string m_installationPath = null;
        private bool m_responseMissing = false;
        OrderManifest LastIssuedRequest = null;
        private bool m_disposed = false;
        private bool m_initialized = false;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Name of the communication channel used to listen to WISCinteractor
        /// </summary>
        public string ListenerCommunicationChannelName { get; private set; }
        
        /// <summary>
        ///     Name of the communication channel used to sender To WISCinteractor
        /// </summary>
        public string SenderCommunicationChannelName { get; private set; }

        /// <summary>
        ///     Certificate used by sdk and wiscinteractor to make sure that that who you are communicating to is genuine.
        ///     Certificate must be the same on sdk and wiscinteractor
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// A logger instance, is always present
        /// </summary>
        public Logger Logger { get; set; }

        public IWiscRunner WiscRunner { get; set; }

        public Stream Configuration
        {
            get
            {
                var memoryStream = new MemoryStream();
                this.m_configurationHolder.SaveToStream(memoryStream, System.Text.Encoding.UTF8, Formatting.None);
                memoryStream.Seek(0, SeekOrigin.Begin);
                return memoryStream;
            }

            set
            {
                this.m_configurationHolder = EntityBase<Configuration>.LoadFromStream(value);
            }
        }

        private Configuration m_configurationHolder = new Configuration();
        #endregion

        #region public methods

        /// <summary>
        ///     On create of the object, create communication channel identifiers
        /// </summary>
        public IntegrationPoint()
        {
            m_informationRequestCallbackHolder = null;
            m_responseCallbackHolder = null;
            m_namedPipesSender = null;
            m_WiscRunnerPath = null;


            Logger = new Logger();
            m_initialized = false;
            ListenerCommunicationChannelName = System.Guid.NewGuid().ToString();
            SenderCommunicationChannelName = System.Guid.NewGuid().ToString();
        }

        private string GetWiscRunnerPath()
        {
            if (String.IsNullOrEmpty(m_WiscRunnerPath))
            {
                m_WiscRunnerPath = GetCurrentInstallationPath();
            }
            return m_WiscRunnerPath;
        }

        /// <summary>
        ///     DTOR of object
        /// </summary>
        ~IntegrationPoint()
        {
            this.Dispose();
        }

        /// <summary>
        ///     Initialize the object, start the communication channels and subprocess wiscinteractor
        /// </summary>
        public void Initialize(string installationPath)
        {
            if (m_initialized == true)
            {
                return;
            }

            m_installationPath = installationPath;
            Logger.Initialize(installationPath);
            Logger.Log("Initialize IntegrationPoint, listenPipe: " + ListenerCommunicationChannelName + ", sendingPipe: " + SenderCommunicationChannelName);
            try
            {
                m_namedPipesListener = new NamedPipesListener(ListenerCommunicationChannelName);
                m_namedPipesListener.ResponseCallBack = WiscResponseCallback;
                m_namedPipesListener.Start();
                m_namedPipesSender = new NamedPipesSender(SenderCommunicationChannelName);

                Logger.Log("Pipes started, starting wisc from path: " + GetWiscRunnerPath());
                WiscRunner = new WiscRunner(GetWiscRunnerPath())
                {
                    Arguments = String.Format("-int2app {0} -app2int {1}", ListenerCommunicationChannelName, SenderCommunicationChannelName)
                };
                if (WiscRunner != null)
                {
                    WiscRunner.Start();
                    Logger.Log("Wisc started. Pid: " + WiscRunner.Process.Id);
                }

                Logger.Log("IntegrationPoint Initialized");
                m_initialized = true;
            }
            catch (Exception exp)
            {
                Logger.Log("Error in Initialize IntegrationPoint: " + exp);
                throw;
            }
        }

        /// <summary>
        ///     Setup call used to register callback that should be used when SDK should callback to the caller as request
        ///     If EPR doesnt want to handle this, leave null
        /// </summary>
        /// <param name="callback">a Action of Stream (the response), must not return to the caller.. async operations ahead! </param>
        public void SetResponseCallback(System.Action<Stream> callback)
        {
            m_responseCallbackHolder = callback;
        }

        /// <summary>
        ///     Setup call used to register callback that should be used when SDK should callback to the caller to retreive information.
        /// </summary>
        /// <param name="callback">a Func that returns Stream of data as response to the call. must return to the caller </param>
        public void SetInformationRequestCallback(System.Func<Stream, Stream> callback)
        {
            m_informationRequestCallbackHolder = callback;
        }

        /// <summary>
        ///     This call send a request to the WISCInteractor
        /// </summary>
        /// <param name="requestXml">The OrderManifest xml structure</param>
        public void SendRequest(Stream requestXml)
        {
            if (!m_initialized)
            {
                throw new IOException("Interactor not initialized");
            }

            LastIssuedRequest = OrderManifest.LoadFromStream(requestXml);
            Logger.Log(String.Format("Sending request to Wisc. OrderId: '{0}', requester: '{1}', patient: '{2}', command: '{3}'",
                LastIssuedRequest.OrderId, LastIssuedRequest.RequesterToLoggableText(), LastIssuedRequest.PatientToLoggableText(), LastIssuedRequest.Command.Name));

            requestXml.Seek(0, SeekOrigin.Begin);

            ValidateCertificate();

            if (m_namedPipesSender == null)
            {
                return;
            }
            m_responseMissing = true;
            m_namedPipesSender.Send(requestXml);
            Logger.Log("Request sent");
        }


        private void ValidateCertificate()
        {
        }


        private void WiscResponseCallback(Stream stream)
        {
            Logger.Log("Got response from wisc..");
            //parse input
            OrderManifest response;
            try
            {
                response = OrderManifest.LoadFromStream(stream);
            }
            catch (Exception e)
            {
                response = new OrderManifest();
                response.Response.ErrorMessage = e.ToString();
                response.Response.ErrorCode = "1";
                stream = new MemoryStream();
                response.SaveToStream(stream, System.Text.Encoding.UTF8, Formatting.None);
            }
            Logger.Log(String.Format("Response from Wisc. OrderId: '{0}', requester: '{1}', patient: '{2}', command: '{3}'",
                response.OrderId, response.RequesterToLoggableText(), response.PatientToLoggableText(), response.Command.Name));

            var commandName = response.Command.Name;
            stream.Seek(0, SeekOrigin.Begin);
            if (!string.IsNullOrEmpty(commandName) &&
                string.Equals(commandName, "getinformation", StringComparison.OrdinalIgnoreCase))
            {
                if (m_informationRequestCallbackHolder == null)
                {
                    return;
                }
                Logger.Log("Request for information..");
                SendRequest(m_informationRequestCallbackHolder(stream));
            }
            else
            {
                m_responseMissing = false;
                // regular response
                if (m_responseCallbackHolder != null)
                {
                    Logger.Log("Send response back to EPR..");
                    m_responseCallbackHolder(stream);
                }
            }
        }



        /// <summary>
        ///     Clean up resources. Kill the open communication channels as well as the wiscinteractor instance
        /// </summary>
        public void Dispose()
        {
            if (this.m_disposed == true)
            {
                return;
            }

            Logger.Log("Disposing integrationPoint");

            if (m_responseMissing && LastIssuedRequest != null)
            {
                Logger.Log("Send Shutdown command back to wisc for cleanup");
                LastIssuedRequest.Command.Name = "Shutdown";
                MemoryStream memoryStream = new MemoryStream();
                LastIssuedRequest.SaveToStream(memoryStream, System.Text.Encoding.UTF8, Formatting.None);
                memoryStream.Seek(0, SeekOrigin.Begin);
                SendRequest(memoryStream);
                int ix = 0;
                // wait a bit for last response
                while (m_responseMissing == true)
                {
                    Thread.Sleep(100);
                    if (ix > 30)
                    {
                        Logger.Log("Response from shutdown command NOT received");
                        break;
                    }
                    ix++;
                }
            }
            // Make sure we kill our subprocess
            if (WiscRunner != null)
            {
                WiscRunner.Dispose();
                Logger.Log("WiscRunner disposed");
            }
                
            // Make sure to stop communication
            if (m_namedPipesListener != null)
            {
                m_namedPipesListener.Dispose();
            }
            Logger.Log("IntegrationPoint Disposed");

            m_disposed = true;
        }

        private string GetCurrentInstallationPath()
        {
            // Read WISC HOME

            string bootini = (Path.Combine((Path.Combine(m_installationPath, "bin")), "WISCBoot.ini"));
            var wiscBootIni = WiscBootIniReader.ReadFile(bootini);

            string directory = Path.GetDirectoryName(wiscBootIni["CurrentWISCLoader"]);
            return (Path.Combine(Path.GetDirectoryName(bootini), directory));
        }
        #endregion

    }
}

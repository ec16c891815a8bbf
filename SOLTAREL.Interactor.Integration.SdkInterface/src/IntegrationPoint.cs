/*
 * Loads an SDK implementation assembly at run time and forwards certificate, configuration,
 * callbacks and requests to an instance created from it through reflection. The constructor finds
 * the implementation DLL, creates its IntegrationPoint class, caches the member handles it later
 * calls, and then invokes Initialize with the installation path. If the first load throws, it runs
 * a registrator program found through WISCBoot.ini and retries once. Configuration and
 * OrderManifest values cross the boundary as UTF-8 streams rewound to their start. While the
 * instance is null, the certificate, configuration and send members throw NotImplementedException,
 * and the two callback setters do nothing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    /// <summary>
    ///     Integrationpoint for Interactor Client SDK
    /// </summary>
    public class IntegrationPoint : IIntegrationPoint, IDisposable
    {
        /// <summary>
        /// Member handles looked up by name on the loaded instance's type; the constructor fills
        /// them only when an instance was created, and each caller checks the instance before using
        /// them.
        /// </summary>
        private readonly PropertyInfo m_certificatePropertyInfo;

        /// <summary>
        ///     Holds a reference to the configuration propterty info.
        /// </summary>
        private readonly PropertyInfo m_configurationPropertyInfo;

        private readonly MethodInfo m_setResponseCallbackMethodInfo;
        private readonly MethodInfo m_setInformationRequestCallbackMethodInfo;
        private readonly MethodInfo m_sendRequestMethodInfo;
        private readonly MethodInfo m_initializetMethodInfo;
        /// <summary>
        /// Root installation folder; its bin subfolder must hold WISCBoot.ini for
        /// GetCurrentInstallationPath to resolve the loader directory.
        /// </summary>
        private readonly string m_installationPath;

        /// <summary>
        ///     Hold a reference to the IDisposable in the Interactor Sdk InterfaceImplementation
        /// </summary>
        public IDisposable InteractorSdkIntegrationPointImplementation { get; private set; }

        /// <summary>
        ///     Constructor for IntegrationPoint
        /// </summary>
        protected internal IntegrationPoint(string interactorInstallationPath)
        {
            // Stored first because GetAssemblyName may fall back to GetCurrentInstallationPath,
            // which reads this field.
            this.m_installationPath = interactorInstallationPath;
            if (!File.Exists(this.GetAssemblyName()))
            {
                MessageBox.Show("Finner ikke programtillegg som er nødvendig for å kjøre Interactor på følgende plassering: \"" + this.GetAssemblyName() + "\". Sjekk at katalog og fil finnes. ", "Feil ved lasting av Interactor",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Construction ends here with no instance after the error dialog, so later calls
                // on this object throw NotImplementedException or do nothing.
                return;
            }

            try
            {
                // GetAssemblyObject returns null when no class named IntegrationPoint exists, and
                // the as-cast yields null when the created object is not IDisposable; in either
                // case no member handles are cached.
                this.InteractorSdkIntegrationPointImplementation = GetAssemblyObject(this.GetAssemblyName(), "IntegrationPoint") as IDisposable;
            }
            catch (Exception exception)
            {
                Logger.Log(exception.ToString());
                Logger.Log("Run IntranetZoneRegistrator");
                // A load failure leads to running the registrator; if that process does not exit
                // within its wait time, the original exception is rethrown unchanged.
                if (!this.RunIntranetZoneRegistrator())
                {
                    Logger.Log("Error when running: " + this.GetIntranetzoneRegistratorName());
                    throw;
                }

                try
                {
                    // Second and last attempt; a failure here shows a dialog, logs the exception
                    // and rethrows it to the caller.
                    this.InteractorSdkIntegrationPointImplementation = GetAssemblyObject(this.GetAssemblyName(), "IntegrationPoint") as IDisposable;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Feil ved lasting av Interactor program tillegg fra fil \"" + this.GetAssemblyName() + "\". (Feilmelding: " + ex.Message + ")", "Feil ved lasting av Interactor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.Log(ex.ToString());
                    throw;
                }
            }

            if (this.InteractorSdkIntegrationPointImplementation != null)
            {
                this.m_initializetMethodInfo = this.InteractorSdkIntegrationPointImplementation.GetType().GetMethod("Initialize");
                this.m_certificatePropertyInfo = this.InteractorSdkIntegrationPointImplementation.GetType().GetProperty("Certificate");
                this.m_configurationPropertyInfo = this.InteractorSdkIntegrationPointImplementation.GetType().GetProperty("Configuration");
                this.m_setResponseCallbackMethodInfo = this.InteractorSdkIntegrationPointImplementation.GetType().GetMethod("SetResponseCallback");
                this.m_setInformationRequestCallbackMethodInfo = this.InteractorSdkIntegrationPointImplementation.GetType().GetMethod("SetInformationRequestCallback");
                this.m_sendRequestMethodInfo = this.InteractorSdkIntegrationPointImplementation.GetType().GetMethod("SendRequest");

                // Initialize runs only after every handle is cached and receives the same
                // installation path this constructor was given.
                this.m_initializetMethodInfo.Invoke(this.InteractorSdkIntegrationPointImplementation, new object[] {interactorInstallationPath});
            }
        }

        /// <summary>
        ///     Destructor for <see cref="IntegrationPoint" />
        /// </summary>
        ~IntegrationPoint()
        {
            // Dispose clears the reference after its first run, so a finalizer running after an
            // explicit Dispose finds nothing left to release.
            this.Dispose();
        }

        public void ValidateInstallation()
        {
            // Checks the same resolved path the constructor uses, but reports a missing file by
            // throwing rather than by showing a dialog.
            if (!File.Exists(this.GetAssemblyName()))
            {
                throw new FileNotFoundException("No Interface implementation found", this.GetAssemblyName());
            }
        }

        private string GetAssemblyName()
        {
            string sdkImplPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOLTAREL.Interactor.Integration.SdkImpl.dll");
            // The name is resolved against the program's own folder first, never the process
            // working directory. Only when no file exists there does the path fall back to the
            // current loader directory.
            if (!File.Exists(sdkImplPath))
            {
                // Example: with installation path C:\App and a CurrentWISCLoader entry of
                // loader\Loader.exe, the fallback becomes
                // C:\App\bin\loader\SOLTAREL.Interactor.Integration.SdkImpl.dll.
                sdkImplPath = Path.Combine(this.GetCurrentInstallationPath(), Path.GetFileName(sdkImplPath));
            }
            return sdkImplPath;
        }

        private string GetIntranetzoneRegistratorName()
        {
            // The registrator is expected in the same loader folder that the DLL lookup falls back
            // to.
            return Path.Combine(this.GetCurrentInstallationPath(), "IntranetRegistrator.exe");
        }

        private string GetCurrentInstallationPath()
        {
            string wiscBootIniFile = Path.Combine(Path.Combine(this.m_installationPath, "bin"), "WISCBoot.ini");
            // Only the directory part of the CurrentWISCLoader entry is kept; a relative value is
            // combined under bin, while a rooted value replaces the bin folder entirely, as
            // Path.Combine does with a rooted second argument.
            string currentWISCLoaderPath = Path.GetDirectoryName(WiscBootIniReader.ReadFile(wiscBootIniFile)["CurrentWISCLoader"]);

            return Path.Combine(Path.GetDirectoryName(wiscBootIniFile), currentWISCLoaderPath);
        }

        /// <summary>
        ///     The client certificate
        /// </summary>
        public X509Certificate2 Certificate
        {
            get
            {
                if (this.InteractorSdkIntegrationPointImplementation == null)
                {
                    throw new NotImplementedException();
                }

                // The value is cast directly, so a non-certificate result raises
                // InvalidCastException here.
                return (X509Certificate2)this.m_certificatePropertyInfo.GetValue(this.InteractorSdkIntegrationPointImplementation, null);
            }
            set
            {
                if (this.InteractorSdkIntegrationPointImplementation == null)
                {
                    throw new NotImplementedException();
                }

                this.m_certificatePropertyInfo.SetValue(this.InteractorSdkIntegrationPointImplementation, value, null);
            }
        }

        /// <summary>
        ///     Client configuration
        /// </summary>
        public Configuration Configuration
        {
            get
            {
                if (this.InteractorSdkIntegrationPointImplementation == null)
                {
                    throw new NotImplementedException();
                }

                // The implementation exposes configuration as a raw stream, and each read parses
                // it again through Configuration.LoadFromStream.
                var stream = (Stream)this.m_configurationPropertyInfo.GetValue(this.InteractorSdkIntegrationPointImplementation, null);
                return Configuration.LoadFromStream(stream);
            }
            set
            {
                if (this.InteractorSdkIntegrationPointImplementation == null)
                {
                    throw new NotImplementedException();
                }

                var stream = new MemoryStream();
                value.SaveToStream(stream, Encoding.UTF8, Formatting.None);
                // Rewinding is needed because saving leaves the position at the end, where a
                // reader would find no data.
                stream.Seek(0, SeekOrigin.Begin);

                // The stream is handed over without being disposed here.
                this.m_configurationPropertyInfo.SetValue(this.InteractorSdkIntegrationPointImplementation, stream, null);
            }
        }

        /// <summary>
        ///     Set the response callback
        /// </summary>
        /// <param name="callback">
        ///     A <see cref="System.Action{T}" /> instance of type <see cref="Stream" />.
        /// </param>
        public void SetResponseCallback(Action<Stream> callback)
        {
            if (this.InteractorSdkIntegrationPointImplementation != null)
            {
                // The callback is passed through as is; with no instance it is dropped without any
                // error.
                this.m_setResponseCallbackMethodInfo.Invoke(this.InteractorSdkIntegrationPointImplementation, new object[] {callback});
            }
        }

        /// <summary>
        /// Set the information request callback
        /// </summary>
        /// <param name="callback">A callback that will be invoked when a request for information is recieved.</param>
        public void SetInformationRequestCallback(Func<Stream, Stream> callback)
        {
            if (this.InteractorSdkIntegrationPointImplementation != null)
            {
                this.m_setInformationRequestCallbackMethodInfo.Invoke(this.InteractorSdkIntegrationPointImplementation, new object[] { callback });
            }
        }


        /// <summary>
        ///     Send request via Interactor
        /// </summary>
        /// <param name="request">OrderManifest instance to be sent via interactor</param>
        public void SendRequest(OrderManifest request)
        {
            if (this.InteractorSdkIntegrationPointImplementation == null)
            {
                throw new NotImplementedException();
            }

            var stream = new MemoryStream();
            // Serialized the same way as the Configuration setter: UTF-8 without formatting, then
            // rewound before handing over.
            request.SaveToStream(stream, Encoding.UTF8, Formatting.None);
            stream.Seek(0, SeekOrigin.Begin);

            this.m_sendRequestMethodInfo.Invoke(this.InteractorSdkIntegrationPointImplementation, new object[] {stream});
        }

        /// <summary>
        ///     Get the assembly object
        /// </summary>
        /// <param name="assemblyName">Name of assembly to load</param>
        /// <param name="className">Name of class from within assembly</param>
        /// <returns>object from within the assembly</returns>
        private static object GetAssemblyObject(string assemblyName, string className)
        {
            // LoadFrom takes the file path produced by GetAssemblyName rather than an assembly
            // display name.
            Assembly ass = Assembly.LoadFrom(assemblyName);
            ass.GetName().Version.ToString();
            foreach (Type type in ass.GetTypes())
            {
                // The first class whose simple name matches case-insensitively is created through
                // its public parameterless constructor; namespaces are ignored, so with several
                // matches the order returned by GetTypes decides.
                if (type.IsClass && type.Name.Equals(className, StringComparison.InvariantCultureIgnoreCase))
                {
                    return Activator.CreateInstance(type);
                }
            }

            return null;
        }

        /// <summary>
        ///     Dispose resources.
        /// </summary>
        public void Dispose()
        {
            if (this.InteractorSdkIntegrationPointImplementation != null)
            {
                this.InteractorSdkIntegrationPointImplementation.Dispose();
                this.InteractorSdkIntegrationPointImplementation = null;
            }
        }

        /// <summary>
        /// Executes the <see cref="GetIntranetzoneRegistratorName"/>
        /// </summary>
        /// <returns>True if the process was run successfully.</returns>
        private bool RunIntranetZoneRegistrator()
        {
            var startInfo = new System.Diagnostics.ProcessStartInfo(this.GetIntranetzoneRegistratorName(), string.Empty)
                                   {
                                       WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                                       CreateNoWindow = true
                                   };

            using (var process = System.Diagnostics.Process.Start(startInfo))
            {
                // Waits at most 10000 ms, that is ten seconds, and returns true only if the
                // process exited within that time, whatever its exit code.
                return process.WaitForExit(10000);
            }
        }
    }
}

/*
 * Builds the SimpleInjector container that AgentEntryPoint resolves its services from. It
 * registers the configuration as a singleton and a telemetry client built from the configured
 * instrumentation key. Each service interface is mapped to its implementation through the
 * telemetry-interception registration helper. Every service registration shown is transient, so
 * each resolve creates a new instance.
 */
using Valdenex.Integrations.Agent.Agents;
using Valdenex.Integrations.Agent.Operations;
using Valdenex.Integrations.Agent.Setup;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using Valdenex.Common.Telemetry.Contracts;
using Valdenex.Common.Telemetry.Telemetry;
using static Valdenex.Common.Telemetry.Interception.InterceptorExtensions;
using Valdenex.Common.Telemetry.Interception;

namespace Valdenex.Integrations.Agent
{
    public class ApplicationRegistry
    {
        public static Container Register(IConfiguration configuration)
        {
            var container = new Container();


            // Singleton, so every component that asks for IConfiguration receives this same
            // instance.
            container.RegisterSingleton(configuration);
            // The instrumentation key comes from Configuration.GetInstrumentationKey. Live metrics
            // are turned off.
            container.RegisterTelemetryClient(configuration.GetInstrumentationKey(), enableLiveMetrics: false);
            container.RegisterWithTelemetryInterception<IMetricTelemetryService, MetricTelemetryService>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<ISetupService, SetupService>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<ICreateDataFolder, CreateDataFolder>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IResultFileCleaner, ResultFileCleaner>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<ICleanupAgent, CleanupAgent>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IHeart, Heart>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteExecutionAgent, RemoteExecutionAgent>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteExecutionExecutor, RemoteExecutionExecutor>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteProcessRunningChecker, RemoteProcessRunningChecker>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteFileReader, RemoteFileReader>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteFileWriter, RemoteFileWriter>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteFileDeleter, RemoteFileDeleter>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteFileExistsChecker, RemoteFileExistsChecker>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteDirectoryExistsChecker, RemoteDirectoryExistsChecker>(Lifestyle.Transient);
            container.RegisterWithTelemetryInterception<IRemoteFileOperationAgent, RemoteFileOperationAgent>(Lifestyle.Transient);

            // SimpleInjector does not dispose transient instances, so its diagnostics flag a
            // disposable transient such as IHeart. The warning is suppressed because
            // AgentEntryPoint disposes the heart itself through a using block. This lookup only
            // works after IHeart has been registered above.
            container.GetRegistration(typeof(IHeart))
                .Registration
                .SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "Handled manually in Main");

            return container;
        }
    }
}
